namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>The host's native values of ThemeType.</summary>
    public enum ThemeTypeProxy
    {
        UITheme,
    }
}
