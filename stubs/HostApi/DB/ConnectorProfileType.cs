// Stand-in for the CAD host's data-model API: ConnectorProfileType.
namespace Autodesk.Revit.DB
{
    public enum ConnectorProfileType
    {
        Invalid = -1,
        Round,
        Rectangular,
        Oval
    }
}
