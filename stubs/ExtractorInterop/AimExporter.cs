// Stand-in for the model data service's interop library: AimExporter, the service client that stores a model's entities; it keeps the hub's models in memory.
using System;
using System.Collections.Generic;

namespace RevitExtractor.Interop
{
    public class AimExporter : IDisposable
    {
        private static readonly Dictionary<string, AimModel> s_models = new Dictionary<string, AimModel>();
        private static readonly Dictionary<string, AimParameterService> s_parameterServices = new Dictionary<string, AimParameterService>();
        private readonly IForgeOAuth2TokenProvider m_tokenProvider;
        private string m_hubId;
        private int m_snapshots;

        public AimExporter(EnvironmentCode environment, IForgeOAuth2TokenProvider tokenProvider, ISplunkLogger logger, string logLevel) =>
            m_tokenProvider = tokenProvider ?? throw new ArgumentNullException(nameof(tokenProvider));

        public string CollectionId { get; private set; }

        public void Initialize(string hubId, string versionId, string userId)
        {
            m_hubId = hubId;
            CollectionId = "collection." + hubId;
        }

        public bool ModelExists(string modelId) => s_models.ContainsKey(m_hubId + "/" + modelId);

        public AimModel CreateModel(string projectId, string modelId, string permissionContext) => s_models[m_hubId + "/" + modelId] = new AimModel(modelId);

        public AimModel GetModel(string modelId) => s_models[m_hubId + "/" + modelId];

        public AimParameterService GetParameterServiceAimWrapper(string userId, string hubId)
        {
            if (!s_parameterServices.TryGetValue(hubId, out var service))
                s_parameterServices[hubId] = service = new AimParameterService();
            return service;
        }

        public bool Preload(List<string> typeIds) => typeIds != null && typeIds.Count > 0;

        /// <summary>A new snapshot id for the changes made since the last commit.</summary>
        public string Commit(string clientVersion) => CollectionId + "/snapshot-" + (++m_snapshots);

        public void Dispose()
        {
        }
    }
}
