namespace Autodesk.Revit.UI.CommunicationWithNative
{
    /// <summary>
    /// The namespace Autodesk.Revit.UI.CommunicationWithNative, which add-in files import but use nothing from.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
