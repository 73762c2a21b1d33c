namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>The host's native values of SketchGalleryOptions.</summary>
    public enum SketchGalleryOptionsProxy
    {
        SGO_Default,
    }
}
