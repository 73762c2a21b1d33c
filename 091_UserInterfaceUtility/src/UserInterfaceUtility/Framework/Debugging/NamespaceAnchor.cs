namespace UserInterfaceUtility.Framework.Debugging
{
    /// <summary>
    /// The namespace UserInterfaceUtility.Framework.Debugging, which files of this part and of the add-ins import but
    /// use nothing from yet.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
