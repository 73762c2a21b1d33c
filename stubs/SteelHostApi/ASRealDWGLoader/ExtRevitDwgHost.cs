// Stand-in for the steel host's drawing loader: starts and stops the drawing engine inside the CAD host's process.
namespace Autodesk.AdvanceSteel.ASRealDWGLoader
{
    public static class ExtRevitDwgHost
    {
        public static bool Started { get; private set; }

        public static void StartExtRealDwg() => Started = true;

        public static void StopExtRealDWG() => Started = false;
    }
}
