// Stand-in for the model extractor program's libraries: PdfExportParametersProvider, what a PDF export reports back per view: page sizes, page transforms, broken views and the elements seen.
using System.Collections.Generic;

namespace RVT2LMV
{
    public class PdfExportParametersProvider
    {
        public PdfExportParametersProvider()
        {
        }

        public PdfExportParametersProvider(IDbManagerBase dbManager) => DbManager = dbManager;

        public IDbManagerBase DbManager { get; }
        public Dictionary<long, double[]> PageSizeMap { get; } = new Dictionary<long, double[]>();
        public Dictionary<long, double[]> PageTransformMap { get; } = new Dictionary<long, double[]>();
        public HashSet<long> BrokenViews { get; } = new HashSet<long>();
        public Dictionary<string, HashSet<string>> ViewUniqId2ElemUniqIdsMap { get; } = new Dictionary<string, HashSet<string>>();
    }
}
