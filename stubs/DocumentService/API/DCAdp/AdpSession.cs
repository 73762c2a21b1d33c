// Stand-in for the document-management service's client API: its usage-analytics namespace (imported by the plug-in; nothing in it is called).
namespace Autodesk.DesktopConnector.API.DCAdp
{
    public static class AdpSession
    {
    }
}
