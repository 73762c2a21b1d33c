/*
 * Presents a native-side wrapper as the public IIFCEntityTreeUIServer, forwarding ShowDialog
 * through dynamic dispatch.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI;

internal class IIFCEntityTreeUIServerProxy : IExternalServerProxy, IIFCEntityTreeUIServer
{
	/// <summary>
	/// The data object is passed unchanged, and the dynamic result is converted to bool.
	/// </summary>
	public bool ShowDialog(IFCExternalServiceUIData data) => ((dynamic)getProxy()).ShowDialog(data);

	internal IIFCEntityTreeUIServerNativeWrapper getProxyAsIIFCEntityTreeUIServerBase()
	{
		return getProxy() as IIFCEntityTreeUIServerNativeWrapper;
	}

	internal IIFCEntityTreeUIServerProxy(object pNativeWrapper)
		: base(pNativeWrapper as IIFCEntityTreeUIServerNativeWrapper)
	{
	}
}
