/*
 * Adapts a managed IExternalResourceUIServer to IExternalResourceUIServerBase. Proxy-side
 * documents, load-data lists and enum values are converted to public forms before the wrapped
 * server is called. GC.KeepAlive holds the wrapper until each call ends.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI;

internal class IExternalResourceUIServerManagedWrapper : IExternalServerManagedWrapper, IExternalResourceUIServerBase
{
	public virtual Guid GetDBServerId()
	{
		Guid differentDBServerId = getManagedIExternalResourceUIServer().GetDBServerId();
		Guid result = default(Guid);
		result = differentDBServerId;
		GC.KeepAlive(this);
		return result;
	}

	/// <summary>
	/// Converts the document first and then the list through ExternalResourceLoadDataListFromProxy,
	/// so the server receives the converted list, not the proxy one.
	/// </summary>
	public virtual void HandleLoadResourceResults(DocumentProxy document, IList<ExternalResourceLoadDataProxy> loadData)
	{
		IList<ExternalResourceLoadData> loadData2 = null;
		Document document2 = null;
		PInvokeConverter.ConvertDocumentProxyToPublic(document, ref document2);
		loadData2 = null;
		// A default instance of the tag type is passed as the converter's third argument.
		_api_publictype_tag_ilist _ilist = default(_api_publictype_tag_ilist);
		PInvokeConverter.ExternalResourceLoadDataListFromProxy(loadData, ref loadData2, _ilist);
		getManagedIExternalResourceUIServer().HandleLoadResourceResults(document2, loadData2);
		GC.KeepAlive(this);
	}

	public virtual void HandleBrowseResult(ExternalResourceUIBrowseResultTypeProxy resultType, string browsingItemPath)
	{
		// The result type is cast by number from the proxy enum; the path string goes as is.
		getManagedIExternalResourceUIServer().HandleBrowseResult((Autodesk.Revit.DB.ExternalResourceUIBrowseResultType)resultType, browsingItemPath);
		// Keeps the wrapper reachable until the server's HandleBrowseResult returns.
		GC.KeepAlive(this);
	}

	internal IExternalResourceUIServer getManagedIExternalResourceUIServer()
	{
		return m_managedInstance as IExternalResourceUIServer;
	}

	internal IExternalResourceUIServerManagedWrapper(IExternalResourceUIServer managedInstance)
		: base(managedInstance)
	{
	}
}
