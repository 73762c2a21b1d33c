// Stand-in for the CAD platform's cloud-collaboration layer: arguments of the desktop-service error event.
namespace CollaborationInterop
{
    public class DesktopConnectorErrorArgs
    {
        public DesktopConnectorErrorArgs(ConnectorAvailability availability) { Availablility = availability; }
        public ConnectorAvailability Availablility { get; }
    }
}
