// Stand-in for the CAD platform's cloud-collaboration layer: whether the desktop service can be used.
namespace CollaborationInterop
{
    public enum ConnectorAvailability
    {
        Available,
        NotInstalled,
        NotRunning,
        RequiresUpdate
    }
}
