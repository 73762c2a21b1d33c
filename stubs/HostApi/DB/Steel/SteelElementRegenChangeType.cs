// Stand-in for the CAD host's steel API: what changed on a steel element, so the host regenerates it.
namespace Autodesk.Revit.DB.Steel
{
    public enum SteelElementRegenChangeType
    {
        kGraphics,
        Revit,
        Application,
        Geometry
    }
}
