/*
 * Presents a native-side wrapper as the public IMacroManagerUIServer, forwarding
 * ShowMacroManagerDialog to getProxy() through dynamic dispatch.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI;

internal class IMacroManagerUIServerProxy : IExternalServerProxy, IMacroManagerUIServer
{
	public bool ShowMacroManagerDialog(MacroManagerUIData data) => ((dynamic)getProxy()).ShowMacroManagerDialog(data);

	internal IMacroManagerUIServerNativeWrapper getProxyAsIMacroManagerUIServerBase()
	{
		return getProxy() as IMacroManagerUIServerNativeWrapper;
	}

	/// <summary>
	/// An object that is not an IMacroManagerUIServerNativeWrapper reaches the base as null.
	/// </summary>
	internal IMacroManagerUIServerProxy(object pNativeWrapper)
		: base(pNativeWrapper as IMacroManagerUIServerNativeWrapper)
	{
	}
}
