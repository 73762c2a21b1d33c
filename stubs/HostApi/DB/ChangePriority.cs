// Stand-in for the CAD host's data-model API: ChangePriority (members come with the parts that name them).
namespace Autodesk.Revit.DB
{
    public enum ChangePriority
    {
        MEPSystems = 9,
        Annotations,
        Connections,
        DetailComponents,
        FreeStandingComponents,
        MEPFixtures,
        Structure,
        Views,
        SharedParameters,
        FormaViewer,
        FloorsRoofsStructuralWalls
    }
}
