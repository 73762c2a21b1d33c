// Stand-in for the steel host's drawing loader: loads the steel engine's libraries.
namespace Autodesk.AdvanceSteel.ASRealDWGLoader
{
    public static class Loader
    {
        public static bool Loaded { get; private set; }

        public static void LoadAdvanceSteel(bool withUi) => Loaded = true;
    }
}
