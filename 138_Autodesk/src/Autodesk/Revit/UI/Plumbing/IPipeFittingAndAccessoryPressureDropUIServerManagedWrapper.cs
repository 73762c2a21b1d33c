/*
 * Relays host calls to an add-in's pipe pressure-drop UI server. GetDBServerId returns the
 * add-in's Guid as it is. ShowSettings converts the settings proxy into
 * PipeFittingAndAccessoryPressureDropUIData, lets the add-in show its settings, and returns the
 * add-in's bool.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Proxy.UI.Plumbing;

namespace Autodesk.Revit.UI.Plumbing;

/// <summary>
/// Forwards the host's calls to the add-in's IPipeFittingAndAccessoryPressureDropUIServer, converting the proxies to public objects first.
/// </summary>
internal class IPipeFittingAndAccessoryPressureDropUIServerManagedWrapper : IExternalServerManagedWrapper, IPipeFittingAndAccessoryPressureDropUIServerBase
{
	public virtual Guid GetDBServerId()
	{
		// A Guid crosses unchanged, so no conversion step is needed.
		Guid result = getManagedIPipeFittingAndAccessoryPressureDropUIServer().GetDBServerId();
		GC.KeepAlive(this);
		return result;
	}

	public virtual bool ShowSettings(PipeFittingAndAccessoryPressureDropUIDataProxy data)
	{
		PipeFittingAndAccessoryPressureDropUIData data2 = null;
		// data2 starts null and is filled through the ref parameter before the add-in is called.
		PInvokeConverter.PipeFittingPressureDropUIDataFromProxy(data, ref data2);
		bool result = getManagedIPipeFittingAndAccessoryPressureDropUIServer().ShowSettings(data2);
		// Keeps this wrapper alive until the add-in's ShowSettings has returned.
		GC.KeepAlive(this);
		return result;
	}

	internal IPipeFittingAndAccessoryPressureDropUIServer getManagedIPipeFittingAndAccessoryPressureDropUIServer()
	{
		return m_managedInstance as IPipeFittingAndAccessoryPressureDropUIServer;
	}

	internal IPipeFittingAndAccessoryPressureDropUIServerManagedWrapper(IPipeFittingAndAccessoryPressureDropUIServer managedInstance)
		: base(managedInstance)
	{
	}
}
