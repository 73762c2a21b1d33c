/*
 * Presents a native-side wrapper as the public IFormaOperationServer, forwarding its three methods
 * to getProxy() through dynamic dispatch.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI;

internal class IFormaOperationServerProxy : IExternalServerProxy, IFormaOperationServer
{
	/// <summary>
	/// The out argument passes through the dynamic call, so counts is filled by the
	/// GetScenarioModelCounts of the proxy object itself.
	/// </summary>
	public bool GetScenarioModelCounts(Document document, out System.Collections.Generic.IDictionary<string, int> counts) => ((dynamic)getProxy()).GetScenarioModelCounts(document, out counts);
	public bool IsDocumentConnectedToFormaScenario(Document document) => ((dynamic)getProxy()).IsDocumentConnectedToFormaScenario(document);
	public void SyncWithScenario(Document document, SyncWithScenarioData data) => ((dynamic)getProxy()).SyncWithScenario(document, data);

	internal IFormaOperationServerNativeWrapper getProxyAsIFormaOperationServerBase()
	{
		return getProxy() as IFormaOperationServerNativeWrapper;
	}

	/// <summary>
	/// Non-matching objects reach the base as null.
	/// </summary>
	internal IFormaOperationServerProxy(object pNativeWrapper)
		: base(pNativeWrapper as IFormaOperationServerNativeWrapper)
	{
	}
}
