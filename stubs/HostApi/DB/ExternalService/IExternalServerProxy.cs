// Stand-in for the CAD host's external services: IExternalServerProxy, the base of the public faces of servers the host holds natively; it hands each call to its wrapper.
using System;

namespace Autodesk.Revit.DB.ExternalService
{
    public class IExternalServerProxy : IExternalServer
    {
        private readonly object m_wrapper;

        public IExternalServerProxy(object wrapper) => m_wrapper = wrapper;

        public dynamic getProxy() => m_wrapper;

        public Guid GetServerId() => getProxy().GetServerId();

        public ExternalServiceId GetServiceId() => getProxy().GetServiceId();

        public string GetName() => getProxy().GetName();

        public string GetVendorId() => getProxy().GetVendorId();

        public string GetDescription() => getProxy().GetDescription();
    }
}
