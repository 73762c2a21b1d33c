namespace UserInterfaceUtility.UI.ExtendedWebBrowser
{
    /// <summary>
    /// The namespace UserInterfaceUtility.UI.ExtendedWebBrowser, which files of this part and of the add-ins import but
    /// use nothing from yet.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
