namespace Autodesk.LightboxDB.Util
{
    /// <summary>
    /// Holds the namespace while it has no types of its own.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
