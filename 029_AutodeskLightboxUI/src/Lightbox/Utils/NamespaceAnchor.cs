namespace Autodesk.Lightbox.Utils
{
    /// <summary>
    /// Holds the namespace while it has no types of its own.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
