// Stand-in for the steel host's utilities: drawing-wide display switches.
namespace Autodesk.AdvanceSteel.Utils
{
    public static class Utils
    {
        /// <summary>True once features (holes, cuts) are always shown.</summary>
        public static bool FeaturesAlwaysVisible { get; private set; }

        public static void ForceOnFeaturesVisibility() => FeaturesAlwaysVisible = true;
    }
}
