// Stand-in for the CAD host's data-model API: gbXMLSpaceType, the gbXML space type of an energy model space.
namespace Autodesk.Revit.DB.Analysis
{
    public enum gbXMLSpaceType
    {
        NoSpaceType,
        Office,
        ExcerciseAreaExerciseCenter,
        ExcerciseAreaGymnasium,
        Lobby,
        Corridor
    }
}
