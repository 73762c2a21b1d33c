/*
 * Adapts a managed IExtendedPropertiesUIServer to IExtendedPropertiesUIServerBase, turning
 * proxy-side documents and link data into public objects before the server is called.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI;

internal class IExtendedPropertiesUIServerManagedWrapper : IExternalServerManagedWrapper, IExtendedPropertiesUIServerBase
{
	public virtual Guid GetDBServerId()
	{
		Guid differentDBServerId = getManagedIExtendedPropertiesUIServer().GetDBServerId();
		Guid result = default(Guid);
		result = differentDBServerId;
		GC.KeepAlive(this);
		return result;
	}

	/// <summary>
	/// Both converters fill their targets by reference, and the server's bool is passed back
	/// without change.
	/// </summary>
	public virtual bool ShowLinkDlg(DocumentProxy document, ExtendedPropertiesLinkUIDataProxy data)
	{
		Document document2 = null;
		PInvokeConverter.ConvertDocumentProxyToPublic(document, ref document2);
		ExtendedPropertiesLinkUIData data2 = null;
		PInvokeConverter.ConvertToPublicExtendedPropertiesLinkUIData(data, ref data2);
		bool result = getManagedIExtendedPropertiesUIServer().ShowLinkDlg(document2, data2);
		// Holds this wrapper alive until the call returns, so it is not collected partway through.
		GC.KeepAlive(this);
		return result;
	}

	internal IExtendedPropertiesUIServer getManagedIExtendedPropertiesUIServer()
	{
		// Null when the stored instance is not an IExtendedPropertiesUIServer.
		return m_managedInstance as IExtendedPropertiesUIServer;
	}

	internal IExtendedPropertiesUIServerManagedWrapper(IExtendedPropertiesUIServer managedInstance)
		: base(managedInstance)
	{
	}
}
