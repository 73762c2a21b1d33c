namespace Autodesk.AECDM.Utilities
{
    /// <summary>
    /// The shared utilities namespace the conversion files import; they use nothing from it here.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
