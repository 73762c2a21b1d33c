// Stand-in for the CAD host's data-model API: ExternalResourceReference, which server holds a resource and how it finds it.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ExternalResourceReference : APIObject
    {
        private readonly Dictionary<string, string> m_referenceInformation;

        public ExternalResourceReference(Guid serverId, IDictionary<string, string> referenceInformation, string version, string inSessionPath)
        {
            ServerId = serverId;
            m_referenceInformation = new Dictionary<string, string>(referenceInformation ?? new Dictionary<string, string>());
            Version = version ?? "";
            InSessionPath = inSessionPath ?? "";
        }

        public Guid ServerId { get; }

        public string Version { get; set; }

        public string InSessionPath { get; set; }

        public IDictionary<string, string> GetReferenceInformation() => new Dictionary<string, string>(m_referenceInformation);

        /// <summary>The built-in cloud server's reference to a cloud model: its region, project and model GUIDs.</summary>
        public static ExternalResourceReference CreateFromCloudPath(ModelPath path) =>
            new ExternalResourceReference(CloudServerId, new Dictionary<string, string>
            {
                ["Region"] = path.Region ?? "", ["ProjectGuid"] = path.GetProjectGUID().ToString(), ["ModelGuid"] = path.GetModelGUID().ToString()
            }, "", ModelPathUtils.ConvertModelPathToUserVisiblePath(path));

        private static readonly Guid CloudServerId = new Guid("c3f7a0d2-6a2b-4b1e-9d55-2f4e8a1b7c90");
    }
}
