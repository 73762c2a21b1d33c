/*
 * Presents a native-side wrapper as the public ICustomFieldEditPropertiesServer, with
 * EditProperties and GetCustomFieldServerId both forwarding by dynamic dispatch to the object from
 * getProxy().
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI;

internal class ICustomFieldEditPropertiesServerProxy : IExternalServerProxy, ICustomFieldEditPropertiesServer
{
	/// <summary>
	/// Binding happens at run time against the proxy object's actual type, and the dynamic result
	/// is converted to ICustomFieldProperties on return.
	/// </summary>
	public ICustomFieldProperties EditProperties(ICustomFieldProperties customFieldPropertiesToBeEdited, ScheduleField scheduleField, System.IntPtr parentWindowHandle) => ((dynamic)getProxy()).EditProperties(customFieldPropertiesToBeEdited, scheduleField, parentWindowHandle);
	public System.Guid GetCustomFieldServerId() => ((dynamic)getProxy()).GetCustomFieldServerId();

	internal ICustomFieldEditPropertiesServerNativeWrapper getProxyAsICustomFieldEditPropertiesServerBase()
	{
		return getProxy() as ICustomFieldEditPropertiesServerNativeWrapper;
	}

	internal ICustomFieldEditPropertiesServerProxy(object pNativeWrapper)
		: base(pNativeWrapper as ICustomFieldEditPropertiesServerNativeWrapper)
	{
	}
}
