// Stand-in for the CAD host's data-model API: ModelPath, the path of a cloud model, a model on a model server (RSN://) or a file.
using System;

namespace Autodesk.Revit.DB
{
    public class ModelPath : APIObject
    {
        private readonly Guid m_projectGuid, m_modelGuid;

        public bool IsValidObject => true;

        public ModelPath(string region, Guid projectGuid, Guid modelGuid)
        {
            Region = region;
            m_projectGuid = projectGuid;
            m_modelGuid = modelGuid;
        }

        /// <summary>A server path ("RSN://server/...") or, through FilePath, a file path.</summary>
        public ModelPath(string userVisiblePath) => m_userVisiblePath = userVisiblePath ?? "";

        private readonly string m_userVisiblePath;

        /// <summary>The user-visible path (for a cloud path, one naming its region, project and model).</summary>
        public string GetPath() => UserVisiblePath;

        public string Region { get; }

        public bool CloudPath => m_userVisiblePath == null;

        public bool ServerPath => !CloudPath && m_userVisiblePath.StartsWith("RSN://", StringComparison.OrdinalIgnoreCase);

        public bool Empty => m_userVisiblePath?.Length == 0;

        /// <summary>The server's name in a server path.</summary>
        public string CentralServerPath => CloudPath || !ServerPath ? "" : m_userVisiblePath.Substring(6).Split('/')[0];

        internal string UserVisiblePath => m_userVisiblePath ?? $"cloud://{Region}/{m_projectGuid}/{m_modelGuid}";

        public Guid GetProjectGUID() => m_projectGuid;

        public Guid GetModelGUID() => m_modelGuid;

        /// <summary>The cloud model's version URN (set by whoever opens the model; empty otherwise).</summary>
        public string VersionUrn { get; set; } = "";

        public string GetVersionUrn() => VersionUrn;
    }
}
