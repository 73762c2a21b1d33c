/*
 * Each host call arrives with proxy arguments. They are converted before the add-in's
 * ShowMacroManagerDialog runs, and its bool result is handed back unchanged.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI;

/// <summary>
/// Forwards the host's calls to the add-in's IMacroManagerUIServer, converting the proxies to public objects first.
/// </summary>
internal class IMacroManagerUIServerManagedWrapper : IExternalServerManagedWrapper, IMacroManagerUIServerBase
{
	public virtual bool ShowMacroManagerDialog(MacroManagerUIDataProxy data)
	{
		MacroManagerUIData data2 = null;
		// data2 starts as null and is filled through the ref parameter, so the add-in receives
		// whatever the converter wrote.
		PInvokeConverter.MacroManagerUIDataFromProxy(data, ref data2);
		bool result = getManagedIMacroManagerUIServer().ShowMacroManagerDialog(data2);
		// Keeps the wrapper alive until the add-in call has returned, so it cannot be collected
		// while that call is still running.
		GC.KeepAlive(this);
		return result;
	}

	internal IMacroManagerUIServer getManagedIMacroManagerUIServer()
	{
		return m_managedInstance as IMacroManagerUIServer;
	}

	internal IMacroManagerUIServerManagedWrapper(IMacroManagerUIServer managedInstance)
		: base(managedInstance)
	{
	}
}
