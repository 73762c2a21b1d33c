
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using log4net;
using RevitExtractor.Interop;

namespace Autodesk.RevitExtractor.Data
{
    internal partial class AimExtractor
    {
        /// <summary>
        /// Keeps the model's ids and builds the MEF container that supplies the token provider
        /// from the interop library, where it is exported; Export adds this extractor to it.
        /// </summary>
        public AimExtractor(string hubId, string projectId, string modelId, EnvironmentCode envCode, string permissionContext, string versionId, string userId)
        {
            _hubId = hubId;
            _projectId = projectId;
            _modelId = modelId;
            _envCode = envCode;
            _permissionContext = permissionContext;
            _versionId = versionId;
            _userId = userId;
            _failedElementInfo = new List<long>();
            _log = LogManager.GetLogger(typeof(AimExtractor));
            _catalog = new AssemblyCatalog(typeof(IForgeOAuth2TokenProvider).Assembly);
            _container = new CompositionContainer(_catalog);
        }
    }
}
