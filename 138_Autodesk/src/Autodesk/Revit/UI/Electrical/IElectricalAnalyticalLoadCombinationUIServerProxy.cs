/*
 * Exposes a native-side wrapper object as the public IElectricalAnalyticalLoadCombinationUIServer
 * by forwarding ShowDialog through dynamic dispatch.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Proxy.UI.Electrical;

namespace Autodesk.Revit.UI.Electrical;

internal class IElectricalAnalyticalLoadCombinationUIServerProxy : IExternalServerProxy, IElectricalAnalyticalLoadCombinationUIServer
{
    /// <summary>
    /// The call binds at run time to the ShowDialog of the proxy object's actual type, and its
    /// dynamic result is converted to bool.
    /// </summary>
    public bool ShowDialog(Document document, ElectricalAnalyticalLoadCombinationUIData data) => ((dynamic)getProxy()).ShowDialog(document, data);

	internal IElectricalAnalyticalLoadCombinationUIServerNativeWrapper getProxyAsIElectricalAnalyticalLoadCombinationUIServerBase()
	{
		return getProxy() as IElectricalAnalyticalLoadCombinationUIServerNativeWrapper;
	}

	/// <summary>
	/// An object of any other type reaches the base as null.
	/// </summary>
	internal IElectricalAnalyticalLoadCombinationUIServerProxy(object pNativeWrapper)
		: base(pNativeWrapper as IElectricalAnalyticalLoadCombinationUIServerNativeWrapper)
	{
	}
}
