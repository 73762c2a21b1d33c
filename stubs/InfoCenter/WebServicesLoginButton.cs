// Stand-in for the info-center library: WebServicesLoginButton, the sign-in button on the info-center toolbar.
namespace Autodesk.Internal.InfoCenter
{
    public class WebServicesLoginButton
    {
    }
}
