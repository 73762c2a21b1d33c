namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>The host's native values of UITheme.</summary>
    public enum UIThemeProxy
    {
        Light,
        Dark,
    }
}
