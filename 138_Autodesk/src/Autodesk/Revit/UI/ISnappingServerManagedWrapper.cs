using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI;

/// <summary>
/// Forwards the host's calls to the add-in's ISnappingServer, converting the proxies to public objects first.
/// </summary>
internal class ISnappingServerManagedWrapper : IExternalServerManagedWrapper, ISnappingServerBase
{
	public virtual void FindSnaps(SnappingServiceDataProxy snappingServiceData)
	{
		SnappingServiceData data2 = null;
		PInvokeConverter.ConvertSnappingServiceDataFromProxy(snappingServiceData, ref data2);
		getManagedISnappingServer().FindSnaps(data2);
		GC.KeepAlive(this);
	}

	internal ISnappingServer getManagedISnappingServer()
	{
		return m_managedInstance as ISnappingServer;
	}

	internal ISnappingServerManagedWrapper(ISnappingServer managedInstance)
		: base(managedInstance)
	{
	}
}
