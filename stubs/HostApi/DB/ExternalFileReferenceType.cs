// Stand-in for the CAD host's data-model API: ExternalFileReferenceType, the kinds of file a model references.
namespace Autodesk.Revit.DB
{
    public enum ExternalFileReferenceType
    {
        CADLink,
        DWFMarkup,
        RevitLink,
        KeynoteTable,
        AssemblyCodeTable,
        DecalReference,
        RasterImage,
        NWD,
        PDFLink,
        ImageLink
    }
}
