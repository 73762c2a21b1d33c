// Stand-in for the CAD host's external services: MultiServerService, a service with any number of active servers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExternalService
{
    public class MultiServerService : ExternalService
    {
        private List<Guid> m_active = new List<Guid>();

        public MultiServerService(ExternalServiceId serviceId) : base(serviceId)
        {
        }

        private readonly Dictionary<Document, List<Guid>> m_activeByDocument = new Dictionary<Document, List<Guid>>();

        public IList<Guid> GetActiveServerIds() => m_active.ToList();

        /// <summary>The servers active in the document (the session's when the document sets none).</summary>
        public IList<Guid> GetActiveServerIds(Document document) =>
            document != null && m_activeByDocument.TryGetValue(document, out List<Guid> ids) ? ids.ToList() : GetActiveServerIds();

        public void SetActiveServers(IList<Guid> serverIds, Document document)
        {
            if (serverIds.Any(id => GetServer(id) == null))
            {
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "A server id is not registered with the service.", "serverIds");
            }

            m_activeByDocument[document] = serverIds.ToList();
        }

        public void SetActiveServers(IList<Guid> serverIds)
        {
            if (serverIds.Any(id => GetServer(id) == null))
            {
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "A server id is not registered with the service.", "serverIds");
            }

            m_active = serverIds.ToList();
        }

        public override void RemoveServer(Guid serverId)
        {
            base.RemoveServer(serverId);
            m_active.Remove(serverId);
        }
    }
}
