using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI;

/// <summary>
/// Native external-resource UI server exposed through the public interface.
/// </summary>
internal class IExternalResourceUIServerProxy : IExternalServerProxy, IExternalResourceUIServer
{
	internal IExternalResourceUIServerNativeWrapper getProxyAsIExternalResourceUIServerBase()
	{
		// Null when the base holds a mismatched wrapper.
		return getProxy() as IExternalResourceUIServerNativeWrapper;
	}

	internal IExternalResourceUIServerProxy(object pNativeWrapper)
		: base(pNativeWrapper as IExternalResourceUIServerNativeWrapper)
	{
	}
}
