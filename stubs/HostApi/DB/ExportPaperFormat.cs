// Stand-in for the CAD host's data-model API: ExportPaperFormat, the paper sizes of an export (the members the parts name).
namespace Autodesk.Revit.DB
{
    public enum ExportPaperFormat
    {
        Default,
        ISO_A4,
        ISO_A3,
        ISO_A2,
        ISO_A1,
        ISO_A0,
        ANSI_A,
        ANSI_B,
        ANSI_C,
        ANSI_D,
        ANSI_E,
        Letter
    }
}
