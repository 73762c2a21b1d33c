namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>The host's native values of SnappingServers.</summary>
    public enum SnappingServersProxy
    {

    }
}
