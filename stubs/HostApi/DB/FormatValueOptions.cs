// Stand-in for the CAD host's data-model API: FormatValueOptions, how one value is formatted.
namespace Autodesk.Revit.DB
{
    public class FormatValueOptions : APIObject
    {
        private FormatOptions m_formatOptions;

        public bool AppendUnitSymbol { get; set; }

        /// <summary>Format options that replace the document's for the value's spec.</summary>
        public void SetFormatOptions(FormatOptions formatOptions) => m_formatOptions = formatOptions;

        public FormatOptions GetFormatOptions() => m_formatOptions;
    }
}
