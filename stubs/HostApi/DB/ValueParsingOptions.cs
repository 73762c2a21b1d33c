// Stand-in for the CAD host's data-model API: ValueParsingOptions, how a typed value is read.
namespace Autodesk.Revit.DB
{
    public class ValueParsingOptions : APIObject
    {
        private FormatOptions m_formatOptions;

        /// <summary>Format options that replace the document's for the value's spec.</summary>
        public void SetFormatOptions(FormatOptions formatOptions) => m_formatOptions = formatOptions;

        /// <summary>Which values parsing accepts (all, or only positive ones).</summary>
        public AllowedValues AllowedValues { get; set; } = AllowedValues.All;

        public FormatOptions GetFormatOptions() => m_formatOptions;
    }
}
