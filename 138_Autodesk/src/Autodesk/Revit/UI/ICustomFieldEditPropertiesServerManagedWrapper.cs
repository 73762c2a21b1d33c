/*
 * Adapts a managed ICustomFieldEditPropertiesServer to ICustomFieldEditPropertiesServerBase. Each
 * call converts proxy-side arguments to public types through PInvokeConverter and invokes the
 * wrapped server. Any returned properties are converted back to the proxy-side type.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI;

internal class ICustomFieldEditPropertiesServerManagedWrapper : IExternalServerManagedWrapper, ICustomFieldEditPropertiesServerBase
{
	public virtual Guid GetCustomFieldServerId()
	{
		Guid differentCustomFieldServerId = getManagedICustomFieldEditPropertiesServer().GetCustomFieldServerId();
		Guid result = default(Guid);
		result = differentCustomFieldServerId;
		GC.KeepAlive(this);
		return result;
	}

	/// <summary>
	/// Converts the properties and the schedule field to public objects and passes the window
	/// handle unchanged. The ICustomFieldProperties the server returns are then converted back with
	/// ConvertCustomFieldPropertiesToProxy.
	/// </summary>
	public virtual ICustomFieldPropertiesBase EditProperties(ICustomFieldPropertiesBase customFieldPropertiesToBeEdited, ScheduleFieldProxy scheduleField, IntPtr parentWindowHandle)
	{
		ICustomFieldProperties customFieldPropertiesToBeEdited2 = null;
		PInvokeConverter.ConvertCustomFieldPropertiesToPublic(customFieldPropertiesToBeEdited, ref customFieldPropertiesToBeEdited2);
		ScheduleField field = null;
		PInvokeConverter.ToPublicScheduleField(scheduleField, ref field);
		IntPtr intPtr = default(IntPtr);
		intPtr = parentWindowHandle;
		ICustomFieldEditPropertiesServer managedICustomFieldEditPropertiesServer = getManagedICustomFieldEditPropertiesServer();
		ICustomFieldProperties value = managedICustomFieldEditPropertiesServer.EditProperties(customFieldPropertiesToBeEdited2, field, intPtr);
		ICustomFieldPropertiesBase editedProperties = null;
		// editedProperties starts as null and is filled by reference by the converter.
		PInvokeConverter.ConvertCustomFieldPropertiesToProxy(value, ref editedProperties);
		// Keeps the wrapper reachable until both conversions and the server call are done.
		GC.KeepAlive(this);
		return editedProperties;
	}

	internal ICustomFieldEditPropertiesServer getManagedICustomFieldEditPropertiesServer()
	{
		return m_managedInstance as ICustomFieldEditPropertiesServer;
	}

	internal ICustomFieldEditPropertiesServerManagedWrapper(ICustomFieldEditPropertiesServer managedInstance)
		: base(managedInstance)
	{
	}
}
