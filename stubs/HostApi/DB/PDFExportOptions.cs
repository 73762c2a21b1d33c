// Stand-in for the CAD host's data-model API: PDFExportOptions, how views are exported to PDF.
namespace Autodesk.Revit.DB
{
    public class PDFExportOptions : APIObject
    {
        public string FileName { get; set; } = "";

        public ExportPaperFormat PaperFormat { get; set; } = ExportPaperFormat.Default;

        public bool Combine { get; set; }
    }
}
