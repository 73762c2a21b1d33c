// Stand-in for the CAD host's data-model API: ExternalResourceLoadData, one load request: its resource, type and content.
using System;

namespace Autodesk.Revit.DB
{
    public class ExternalResourceLoadData : APIObject
    {
        private ExternalResourceReference m_reference;
        private readonly ExternalResourceLoadContent m_content;
        private readonly Guid m_loadRequestId;

        public ExternalResourceLoadData(Guid loadRequestId, ExternalResourceType resourceType, ExternalResourceReference reference, ExternalResourceLoadContent content)
        {
            m_loadRequestId = loadRequestId;
            ExternalResourceType = resourceType;
            m_reference = reference;
            m_content = content;
        }

        public ExternalResourceLoadData(ExternalResourceLoadData other)
            : this(other.m_loadRequestId, other.ExternalResourceType, other.m_reference, other.m_content)
        {
        }

        public ExternalResourceType ExternalResourceType { get; }

        public ExternalResourceLoadStatus LoadStatus => m_content.LoadStatus;

        public Guid GetLoadRequestId() => m_loadRequestId;

        public ExternalResourceReference GetExternalResourceReference() => m_reference;

        public void SetExternalResourceReference(ExternalResourceReference reference) => m_reference = reference;

        public ExternalResourceLoadContent GetLoadContent() => m_content;
    }
}
