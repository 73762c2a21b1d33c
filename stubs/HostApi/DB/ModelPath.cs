// Stand-in for the CAD host's data-model API: ModelPath, here the path of a cloud model.
using System;

namespace Autodesk.Revit.DB
{
    public class ModelPath : APIObject
    {
        private readonly Guid m_projectGuid, m_modelGuid;

        public ModelPath(string region, Guid projectGuid, Guid modelGuid)
        {
            Region = region;
            m_projectGuid = projectGuid;
            m_modelGuid = modelGuid;
        }

        public string Region { get; }

        public bool CloudPath => true;

        public bool ServerPath => false;

        public bool Empty => false;

        public string CentralServerPath => "";

        public Guid GetProjectGUID() => m_projectGuid;

        public Guid GetModelGUID() => m_modelGuid;
    }
}
