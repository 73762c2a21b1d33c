using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.CoordinationModelDB
{
    /// <summary>
    /// Database-level entry point of coordination models: registers the cloud, site-data and local
    /// glTF external-data-type servers, keeps the local file cache of downloaded models and writes
    /// journal comments.
    /// </summary>
    public class CoordinationModelDBApplication : IExternalDBApplication
    {
        private static ControlledApplication s_application;
        private static FileCache s_fileCache;

        public ExternalDBApplicationResult OnStartup(ControlledApplication application)
        {
            s_application = application;
            ConfigurationHelper.Instance.Initialize();
            AuthenticationProviderImpl.Initialize();

            s_fileCache = new FileCache();
            if (!s_fileCache.InitSubdirectories(Path.GetTempPath(), new List<string> { "CoordinationModelCache" }, true))
                s_fileCache = null;

            if (ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.ExternalDataTypeService) is MultiServerService service)
            {
                foreach (IExternalServer server in new IExternalServer[] { new BIM360ExternalDataTypeServer(), new FormaDataExternalDataTypeServer(), new GLBExternalDataTypeServer() })
                {
                    if (service.GetServer(server.GetServerId()) == null)
                        service.AddServer(server);
                }
                var active = new HashSet<Guid>(service.GetActiveServerIds());
                active.UnionWith(new[] { BIM360ExternalDataTypeServer.Id, FormaDataExternalDataTypeServer.Id, GLBExternalDataTypeServer.Id });
                service.SetActiveServers(new List<Guid>(active));
            }
            return ExternalDBApplicationResult.Succeeded;
        }

        public ExternalDBApplicationResult OnShutdown(ControlledApplication application)
        {
            s_fileCache?.EmptyCache(false);
            s_application = null;
            return ExternalDBApplicationResult.Succeeded;
        }

        /// <summary>The local copies of downloaded models; null when no cache folder could be made.</summary>
        public static FileCache GetFileCache() => s_fileCache;

        /// <summary>The cache serves every document.</summary>
        public static FileCache GetFileCache(Document document) => s_fileCache;

        /// <summary>The service that draws the links' servers through the direct-context 3D interface.</summary>
        public static MultiServerService GetDirectContext3DService() =>
            ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.DirectContext3DService) as MultiServerService;

        public static void WriteJournalComment(string comment)
        {
            s_application?.WriteJournalComment(comment, true);
        }
    }
}
