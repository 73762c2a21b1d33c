// Stand-in for the model data service's interop library: RvtModelExportMetrics, counts of one export.
namespace RevitExtractor.Interop
{
    public class RvtModelExportMetrics
    {
        public long ExportedElemCount { get; set; }
        public long CreatedElemCount { get; set; }
        public long UpdatedElemCount { get; set; }
        public long DeletedElemCount { get; set; }
        public long ExportedParamCount { get; set; }
        public long ExportedPropertyCount { get; set; }
        public long ExportedReferenceCount { get; set; }
    }
}
