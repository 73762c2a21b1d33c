/*
 * The host calls ShowDialog with a revisions proxy. The proxy is converted into
 * RevisionsOnSheetUIServiceData, the add-in's dialog runs, and its bool result returns to the host
 * as is.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI;

/// <summary>
/// Forwards the host's calls to the add-in's IRevisionsOnSheetUIServer, converting the proxies to public objects first.
/// </summary>
internal class IRevisionsOnSheetUIServerManagedWrapper : IExternalServerManagedWrapper, IRevisionsOnSheetUIServerBase
{
	public virtual bool ShowDialog(RevisionsOnSheetUIServiceDataProxy data)
	{
		RevisionsOnSheetUIServiceData data2 = null;
		// data2 begins null and is set through the ref parameter before the add-in sees it.
		PInvokeConverter.ConvertRevisionsOnSheetUIDataFromProxy(data, ref data2);
		bool result = getManagedIRevisionsOnSheetUIServer().ShowDialog(data2);
		// Keeps this wrapper alive until the add-in's dialog call has returned.
		GC.KeepAlive(this);
		return result;
	}

	internal IRevisionsOnSheetUIServer getManagedIRevisionsOnSheetUIServer()
	{
		return m_managedInstance as IRevisionsOnSheetUIServer;
	}

	internal IRevisionsOnSheetUIServerManagedWrapper(IRevisionsOnSheetUIServer managedInstance)
		: base(managedInstance)
	{
	}
}
