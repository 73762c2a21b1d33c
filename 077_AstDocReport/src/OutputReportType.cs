namespace AstDocReport
{
    /// <summary>
    /// The formats a report made from an XML document can be written in.
    /// </summary>
    public enum OutputReportType
    {
        eOutDocFormatTextMultiColumn,
        eOutDocFormatTextSingleColumn,
        eOutDocFormatHtml,
        eOutDocFormatRtf
    }
}
