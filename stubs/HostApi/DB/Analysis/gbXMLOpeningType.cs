// Stand-in for the CAD host's data-model API: gbXMLOpeningType, the gbXML kind of an energy model opening.
namespace Autodesk.Revit.DB.Analysis
{
    public enum gbXMLOpeningType
    {
        FixedWindow,
        OperableWindow,
        FixedSkylight,
        OperableSkylight,
        SlidingDoor,
        NonSlidingDoor,
        Air,
        NonSlabOnGrade
    }
}
