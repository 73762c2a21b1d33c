// Stand-in for the CAD host's data-model API: PropertySetupType, where a property set of an IFC parameter template comes from.
namespace Autodesk.Revit.DB
{
    public enum PropertySetupType
    {
        IFCCommon,
        BaseQuantities,
        Schedule,
        UserDefined
    }
}
