// Stand-in for the CAD host's data-model API: PDFExportOptions, how views are exported to PDF.
namespace Autodesk.Revit.DB
{
    public class PDFExportOptions : APIObject
    {
        public string FileName { get; set; } = "";

        public ExportPaperFormat PaperFormat { get; set; } = ExportPaperFormat.Default;

        public bool Combine { get; set; }

        public ZoomType ZoomType { get; set; } = ZoomType.FitToPage;

        public RasterQualityType RasterQuality { get; set; } = RasterQualityType.High;

        public double OriginOffsetX { get; set; }

        public double OriginOffsetY { get; set; }

        public bool MaskCoincidentLines { get; set; }

        public bool HideUnreferencedViewTags { get; set; }

        public bool HideScopeBoxes { get; set; }

        public bool HideReferencePlane { get; set; }

        public bool HideCropBoundaries { get; set; }

        /// <summary>Whether the export runs in the background; the stand-in exports at once either way.</summary>
        public bool ExportInBackground { get; private set; }

        public void SetExportInBackground(bool exportInBackground) => ExportInBackground = exportInBackground;
    }
}
