// Stand-in for the model data service's interop library: AimExportMetrics, the times and counts of one export.
using System;

namespace RevitExtractor.Interop
{
    public class AimExportMetrics
    {
        public TimeSpan InitializeTime { get; set; }
        public bool IsNewModel { get; set; }
        public TimeSpan ConnectToModelTime { get; set; }
        public RvtModelParamMetrics RvtParamMetrics { get; set; }
        public RvtModelExportMetrics RvtMetrics { get; set; }
        public TimeSpan ExtractDataTime { get; set; }
        public TimeSpan UploadToAimTime { get; set; }
    }
}
