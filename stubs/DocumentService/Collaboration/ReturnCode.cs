// Stand-in for the CAD platform's cloud-collaboration layer: codes its calls return.
namespace CollaborationInterop
{
    public enum ReturnCode
    {
        Success,
        Failure,
        NotConnected
    }
}
