namespace CoordinationModelDB.Utilities
{
    /// <summary>
    /// The namespace the Forma server imports; nothing of it is used.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
