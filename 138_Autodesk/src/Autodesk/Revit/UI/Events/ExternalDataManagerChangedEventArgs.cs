/*
 * Event arguments that wrap a proxy object; the accessor casts the stored proxy back to its
 * specific proxy type.
 */
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Proxy.UI.Events;

namespace Autodesk.Revit.UI.Events;

public class ExternalDataManagerChangedEventArgs : RevitAPISingleEventArgs
{
	/// <summary>
	/// Through `as`, a proxy of any other type reaches the base as null.
	/// </summary>
	internal ExternalDataManagerChangedEventArgs(object proxy)
		: base(proxy as ExternalDataManagerChangedEventArgsProxy)
	{
	}

	internal ExternalDataManagerChangedEventArgsProxy getProxyAsExternalDataManagerChangedEventArgsProxy()
	{
		return getProxy() as ExternalDataManagerChangedEventArgsProxy;
	}
}
