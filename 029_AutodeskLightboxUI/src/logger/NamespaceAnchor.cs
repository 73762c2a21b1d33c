namespace Autodesk.LightboxUI.logger
{
    /// <summary>
    /// Holds the namespace while it has no types of its own.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
