// Stand-in for the steel host's managed services: starts its managed components.
namespace Autodesk.AdvanceSteel
{
    public static class ASServicesMgd
    {
        public static bool Initialized { get; private set; }

        public static void InitializeManagedComponents() => Initialized = true;
    }
}
