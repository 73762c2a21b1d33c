// Stand-in for the model data service's interop library: AimReport, the outcome of one export.
namespace RevitExtractor.Interop
{
    public class AimReport
    {
        public bool Success { get; set; }
        public string ProjectId { get; set; }
        public string ModelId { get; set; }
        public string CollectionId { get; set; }
        public string SnapshotId { get; set; }
        public AimExportMetrics AimExportMetrics { get; set; }
    }
}
