/*
 * The host reports a click on temporary graphics through OnClick. The command-data proxy is
 * converted and handed to the add-in's handler, and no result is returned.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI;

/// <summary>
/// Forwards the host's calls to the add-in's ITemporaryGraphicsHandler, converting the proxies to public objects first.
/// </summary>
internal class ITemporaryGraphicsHandlerManagedWrapper : IExternalServerManagedWrapper, ITemporaryGraphicsHandlerBase
{
	public virtual void OnClick(TemporaryGraphicsCommandDataProxy data)
	{
		TemporaryGraphicsCommandData data2 = null;
		// data2 starts null and is set by the converter through the ref parameter.
		PInvokeConverter.ConvertTemporaryGraphicsCommandDataFromProxy(data, ref data2);
		getManagedITemporaryGraphicsHandler().OnClick(data2);
		// Keeps the wrapper alive until the add-in's OnClick has returned.
		GC.KeepAlive(this);
	}

	internal ITemporaryGraphicsHandler getManagedITemporaryGraphicsHandler()
	{
		return m_managedInstance as ITemporaryGraphicsHandler;
	}

	internal ITemporaryGraphicsHandlerManagedWrapper(ITemporaryGraphicsHandler managedInstance)
		: base(managedInstance)
	{
	}
}
