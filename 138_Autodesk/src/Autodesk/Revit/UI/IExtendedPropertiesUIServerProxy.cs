/*
 * Presents a native-side wrapper as the public IExtendedPropertiesUIServer by forwarding
 * GetDBServerId and ShowLinkDlg through dynamic dispatch.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI;

internal class IExtendedPropertiesUIServerProxy : IExternalServerProxy, IExtendedPropertiesUIServer
{
	public System.Guid GetDBServerId() => ((dynamic)getProxy()).GetDBServerId();
	public bool ShowLinkDlg(Document document, ExtendedPropertiesLinkUIData data) => ((dynamic)getProxy()).ShowLinkDlg(document, data);

	internal IExtendedPropertiesUIServerNativeWrapper getProxyAsIExtendedPropertiesUIServerBase()
	{
		return getProxy() as IExtendedPropertiesUIServerNativeWrapper;
	}

	/// <summary>
	/// The as cast hands null to the base for any object that is not an
	/// IExtendedPropertiesUIServerNativeWrapper.
	/// </summary>
	internal IExtendedPropertiesUIServerProxy(object pNativeWrapper)
		: base(pNativeWrapper as IExtendedPropertiesUIServerNativeWrapper)
	{
	}
}
