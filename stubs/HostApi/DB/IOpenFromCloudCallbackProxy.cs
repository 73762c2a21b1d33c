// Stand-in for the CAD host's data-model API: IOpenFromCloudCallbackProxy, the public face of an open-from-cloud callback the host holds natively.
namespace Autodesk.Revit.DB
{
    public class IOpenFromCloudCallbackProxy : IOpenFromCloudCallback
    {
        private readonly object m_proxy;

        public IOpenFromCloudCallbackProxy(object nativeWrapper) => m_proxy = nativeWrapper;

        public dynamic getProxyAsIOpenFromCloudCallbackBase() => m_proxy;
    }
}
