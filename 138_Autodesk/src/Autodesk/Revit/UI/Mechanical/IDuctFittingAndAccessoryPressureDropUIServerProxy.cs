/*
 * Presents a native-side wrapper as the public IDuctFittingAndAccessoryPressureDropUIServer,
 * forwarding GetDBServerId and ShowSettings by dynamic dispatch.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Proxy.UI.Mechanical;

namespace Autodesk.Revit.UI.Mechanical;

internal class IDuctFittingAndAccessoryPressureDropUIServerProxy : IExternalServerProxy, IDuctFittingAndAccessoryPressureDropUIServer
{
    /// <summary>
    /// The member binds at run time to the type of the proxy object, and its result is converted to
    /// Guid. RuntimeBinderException is thrown when no such member exists.
    /// </summary>
    public System.Guid GetDBServerId() => ((dynamic)getProxy()).GetDBServerId();
    public bool ShowSettings(DuctFittingAndAccessoryPressureDropUIData data) => ((dynamic)getProxy()).ShowSettings(data);

	internal IDuctFittingAndAccessoryPressureDropUIServerNativeWrapper getProxyAsIDuctFittingAndAccessoryPressureDropUIServerBase()
	{
		return getProxy() as IDuctFittingAndAccessoryPressureDropUIServerNativeWrapper;
	}

	internal IDuctFittingAndAccessoryPressureDropUIServerProxy(object pNativeWrapper)
		: base(pNativeWrapper as IDuctFittingAndAccessoryPressureDropUIServerNativeWrapper)
	{
	}
}
