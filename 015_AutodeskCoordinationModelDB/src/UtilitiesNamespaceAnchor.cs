namespace CoordinationModelDB.Utilities
{
    /// <summary>
    /// The namespace the site-data server imports; nothing of it is used.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
