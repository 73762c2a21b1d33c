// Stand-in for the CAD host's data-model API: CollaborateInitialionInterface, the host's collaboration start-up hooks.
namespace Autodesk.Revit.DB.Collaborate
{
    public static class CollaborateInitialionInterface
    {
        /// <summary>How many times the open collaboration editors were cleared.</summary>
        public static int EditorsCleared { get; private set; }

        /// <summary>Closes every open collaboration editor (no editors open here).</summary>
        public static void clearAllEditors() => EditorsCleared++;
    }
}
