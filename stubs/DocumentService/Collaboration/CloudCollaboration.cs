// Stand-in for the CAD platform's cloud-collaboration layer: its start, which takes the plug-in's proxy.
namespace CollaborationInterop
{
    public static class CloudCollaboration
    {
        public static IProxy Proxy { get; private set; }

        public static void Initialize(IProxy proxy)
        {
            Proxy = proxy;
        }
    }
}
