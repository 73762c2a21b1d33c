namespace UserInterfaceUtility.Framework.Extensions
{
    /// <summary>
    /// The namespace UserInterfaceUtility.Framework.Extensions, which files of this part and of the add-ins import but
    /// use nothing from yet.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
