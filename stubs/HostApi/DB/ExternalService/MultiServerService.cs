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

        public IList<Guid> GetActiveServerIds() => m_active.ToList();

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
