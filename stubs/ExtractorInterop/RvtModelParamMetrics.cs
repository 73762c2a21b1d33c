// Stand-in for the model data service's interop library: RvtModelParamMetrics, counts of the parameters of one export.
using System;

namespace RevitExtractor.Interop
{
    public class RvtModelParamMetrics : EventArgs
    {
        public int UniqueBuiltinParamsCount { get; set; }
        public int CustomLocalParamsCount { get; set; }
        public int CustomForgeParamsCount { get; set; }
        public int NewlyRegisteredParamsCount { get; set; }
        public int ErrorRegisteredParamsCount { get; set; }
        public int DuplicatedInHubParamsCount { get; set; }
        public TimeSpan RegisterParamTime { get; set; }
    }
}
