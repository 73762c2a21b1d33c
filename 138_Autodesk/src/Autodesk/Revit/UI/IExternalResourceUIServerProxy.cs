/*
 * Presents a native-side wrapper as the public IExternalResourceUIServer, forwarding its three
 * methods through dynamic dispatch on getProxy().
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI;

internal class IExternalResourceUIServerProxy : IExternalServerProxy, IExternalResourceUIServer
{
	public System.Guid GetDBServerId() => ((dynamic)getProxy()).GetDBServerId();
	/// <summary>
	/// Arguments go through unchanged. The runtime binder picks the matching member of the proxy
	/// object and throws RuntimeBinderException if none fits.
	/// </summary>
	public void HandleBrowseResult(ExternalResourceUIBrowseResultType resultType, string browsingItemPath) => ((dynamic)getProxy()).HandleBrowseResult(resultType, browsingItemPath);
	public void HandleLoadResourceResults(Document document, System.Collections.Generic.IList<ExternalResourceLoadData> loadData) => ((dynamic)getProxy()).HandleLoadResourceResults(document, loadData);

	/// <summary>
	/// Null when getProxy() holds an object of some other type.
	/// </summary>
	internal IExternalResourceUIServerNativeWrapper getProxyAsIExternalResourceUIServerBase()
	{
		return getProxy() as IExternalResourceUIServerNativeWrapper;
	}

	internal IExternalResourceUIServerProxy(object pNativeWrapper)
		: base(pNativeWrapper as IExternalResourceUIServerNativeWrapper)
	{
	}
}
