// Stand-in for the steel host's CAD access API: what kind of drawing is open.
namespace Autodesk.AdvanceSteel.CADAccess
{
    public static class DwgManager
    {
        /// <summary>The model a drawing derives from (a detail drawing); the stand-in opens models only, so none.</summary>
        public static bool IsCurrentDWGDerived(ref string modelPath)
        {
            return false;
        }
    }
}
