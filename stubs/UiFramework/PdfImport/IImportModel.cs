// Stand-in for the CAD host's UI framework: PdfImport.IImportModel, what the PDF-import dialog reads.
namespace UIFramework.PdfImport;

public interface IImportModel
{
    string Filename { get; }
}
