// Stand-in for the CAD host's data-model API: ViewScheduleExportOptions, how a schedule is written as delimited text.
namespace Autodesk.Revit.DB
{
    public class ViewScheduleExportOptions : APIObject
    {
        public string FieldDelimiter { get; set; } = "\t";

        public string TextQualifier { get; set; } = "\"";
    }
}
