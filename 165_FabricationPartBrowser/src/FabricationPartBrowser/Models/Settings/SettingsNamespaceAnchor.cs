namespace FabricationPartBrowser.Models.Settings
{
    /// <summary>
    /// The settings dialog's files import this namespace but use nothing from it in the code at hand; this
    /// placeholder lets the import resolve.
    /// </summary>
    internal static class SettingsNamespaceAnchor
    {
    }
}
