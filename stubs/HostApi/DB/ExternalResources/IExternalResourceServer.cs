// Stand-in for the CAD host's data-model API: IExternalResourceServer, a server of the external resource service.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.Revit.DB
{
    public interface IExternalResourceServer : IExternalServer
    {
        bool SupportsExternalResourceType(ExternalResourceType type);
        void SetupBrowserData(ExternalResourceBrowserData browseData);
        bool IsResourceWellFormed(ExternalResourceReference extRef);
        bool AreSameResources(IDictionary<string, string> reference1, IDictionary<string, string> reference2);
        string GetShortName();
        string GetIconPath();
        string GetInformationLink();
        string GetInSessionPath(ExternalResourceReference err, string savedPath);
        ResourceVersionStatus GetResourceVersionStatus(ExternalResourceReference extRef);
        void LoadResource(Guid loadRequestId, ExternalResourceType resourceType, ExternalResourceReference desiredResource, ExternalResourceLoadContext loadContext, ExternalResourceLoadContent loadResults);
        void GetTypeSpecificServerOperations(ExternalResourceServerExtensions extensions);
    }
}
