// Stand-in for the CAD host's external services: ExternalService, a service and the servers added to it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExternalService
{
    public abstract class ExternalService : APIObject
    {
        private readonly List<IExternalServer> m_servers = new List<IExternalServer>();

        protected ExternalService(ExternalServiceId serviceId) => ServiceId = serviceId;

        public ExternalServiceId ServiceId { get; }

        public void AddServer(IExternalServer server)
        {
            if (!ServiceId.Equals(server.GetServiceId()) || GetServer(server.GetServerId()) != null)
            {
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The server is of another service, or is added already.", "server");
            }

            m_servers.Add(server);
        }

        public virtual void RemoveServer(Guid serverId) => m_servers.Remove(GetServer(serverId) ??
            throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "No server has this id.", "serverId"));

        public IExternalServer GetServer(Guid serverId) => m_servers.FirstOrDefault(s => s.GetServerId() == serverId);

        public IList<Guid> GetRegisteredServerIds() => m_servers.Select(s => s.GetServerId()).ToList();
    }
}
