namespace ModelBrowser.Journal
{
    /// <summary>
    /// The namespace ModelBrowser.Journal, which the add-in's files import but use nothing from yet.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
