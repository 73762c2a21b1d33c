// Stand-in for the CAD host's external services: SingleServerService, a service with one active server.
using System;

namespace Autodesk.Revit.DB.ExternalService
{
    public class SingleServerService : ExternalService
    {
        private Guid m_active = Guid.Empty;

        public SingleServerService(ExternalServiceId serviceId) : base(serviceId)
        {
        }

        public Guid GetActiveServerId() => m_active;

        public void SetActiveServer(Guid serverId)
        {
            if (GetServer(serverId) == null)
            {
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The server id is not registered with the service.", "serverId");
            }

            m_active = serverId;
        }

        public override void RemoveServer(Guid serverId)
        {
            base.RemoveServer(serverId);
            if (m_active == serverId)
                m_active = Guid.Empty;
        }
    }
}
