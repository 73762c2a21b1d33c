// Stand-in for the CAD host's data-model API: ICustomFieldPropertiesProxy, the public face of custom field properties the host holds natively.
namespace Autodesk.Revit.DB
{
    public class ICustomFieldPropertiesProxy : ICustomFieldProperties
    {
        private readonly object m_proxy;

        public ICustomFieldPropertiesProxy(object nativeWrapper) => m_proxy = nativeWrapper;

        public dynamic getProxyAsICustomFieldPropertiesBase() => m_proxy;
    }
}
