/*
 * Relays two host calls to an add-in's ISiteLinkerUIServer. GetDBServerId passes the add-in's Guid
 * straight back. ShowLinkDlg converts the document proxy and the data proxy first, and passes
 * popSignin through untouched.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI;

/// <summary>
/// Forwards the host's calls to the add-in's ISiteLinkerUIServer, converting the proxies to public objects first.
/// </summary>
internal class ISiteLinkerUIServerManagedWrapper : IExternalServerManagedWrapper, ISiteLinkerUIServerBase
{
	public virtual Guid GetDBServerId()
	{
		// No conversion is needed because a Guid crosses unchanged.
		Guid result = getManagedISiteLinkerUIServer().GetDBServerId();
		GC.KeepAlive(this);
		return result;
	}

	public virtual bool ShowLinkDlg(DocumentProxy document, bool popSignin, SiteLinkerUIDataProxy data)
	{
		Document document2 = null;
		// Both conversions finish before the add-in is called, so the add-in always receives
		// public objects; a failed conversion leaves its argument null.
		PInvokeConverter.ConvertDocumentProxyToPublic(document, ref document2);
		SiteLinkerUIData data2 = null;
		PInvokeConverter.ConvertSiteLinkerUIDataFromProxy(data, ref data2);
		bool result = getManagedISiteLinkerUIServer().ShowLinkDlg(document2, popSignin, data2);
		// Keeps the wrapper alive until the add-in call has returned.
		GC.KeepAlive(this);
		return result;
	}

	internal ISiteLinkerUIServer getManagedISiteLinkerUIServer()
	{
		return m_managedInstance as ISiteLinkerUIServer;
	}

	internal ISiteLinkerUIServerManagedWrapper(ISiteLinkerUIServer managedInstance)
		: base(managedInstance)
	{
	}
}
