namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>The host's native values of ItemSelectionDialogResult.</summary>
    public enum ItemSelectionDialogResultProxy
    {
        Confirmed,
        Canceled,
    }
}
