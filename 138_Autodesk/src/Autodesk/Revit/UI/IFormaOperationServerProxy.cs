using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI;

/// <summary>
/// Native scenario-operation server seen through the public interface.
/// </summary>
internal class IFormaOperationServerProxy : IExternalServerProxy, IFormaOperationServer
{
	internal IFormaOperationServerNativeWrapper getProxyAsIFormaOperationServerBase()
	{
		// Null when the wrapper type does not match.
		return getProxy() as IFormaOperationServerNativeWrapper;
	}

	internal IFormaOperationServerProxy(object pNativeWrapper)
		: base(pNativeWrapper as IFormaOperationServerNativeWrapper)
	{
	}
}
