// Stand-in for the CAD host's data-model API: IExternalResourceServerInternal, the host's own servers' batch loading.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public interface IExternalResourceServerInternal : IExternalResourceServer
    {
        bool SupportBatchLoad();
        void PreProcessResources(IList<ExternalResourceLoadData> loadData);
    }
}
