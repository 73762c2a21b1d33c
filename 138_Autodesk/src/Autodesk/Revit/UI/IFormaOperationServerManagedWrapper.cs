/*
 * Adapts a managed IFormaOperationServer to IFormaOperationServerBase. Each method converts the
 * proxy-side document, and any scenario data, to public objects before calling the wrapped server.
 * For model counts, it then converts the returned dictionary back to the proxy side.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI;

internal class IFormaOperationServerManagedWrapper : IExternalServerManagedWrapper, IFormaOperationServerBase
{
	/// <summary>
	/// Converts the document before the sync data, then calls SyncWithScenario with both public
	/// objects.
	/// </summary>
	public virtual void SyncWithScenario(DocumentProxy document, SyncWithScenarioDataProxy data)
	{
		SyncWithScenarioData data2 = null;
		Document document2 = null;
		PInvokeConverter.ConvertDocumentProxyToPublic(document, ref document2);
		data2 = null;
		PInvokeConverter.ConvertToPublicSyncWithScenarioData(data, ref data2);
		getManagedIFormaOperationServer().SyncWithScenario(document2, data2);
		GC.KeepAlive(this);
	}

	public virtual bool IsDocumentConnectedToFormaScenario(DocumentProxy document)
	{
		Document document2 = null;
		PInvokeConverter.ConvertDocumentProxyToPublic(document, ref document2);
		bool result = getManagedIFormaOperationServer().IsDocumentConnectedToFormaScenario(document2);
		GC.KeepAlive(this);
		return result;
	}

	/// <summary>
	/// The server's bool is returned as it is, and the counts the server filled are converted
	/// separately.
	/// </summary>
	public virtual bool GetScenarioModelCounts(DocumentProxy document, out IDictionary<string, int> counts)
	{
		IDictionary<string, int> counts2 = null;
		Document document2 = null;
		PInvokeConverter.ConvertDocumentProxyToPublic(document, ref document2);
		counts2 = null;
		bool scenarioModelCounts = getManagedIFormaOperationServer().GetScenarioModelCounts(document2, out counts2);
		_api_publictype_tag_idictionary _idictionary = default(_api_publictype_tag_idictionary);
		// An out parameter must be assigned before it can be passed by ref, so counts is set to
		// null ahead of the conversion that fills it.
		counts = null;
		PInvokeConverter.StringIntDictionaryToProxy(counts2, ref counts, _idictionary);
		GC.KeepAlive(this);
		return scenarioModelCounts;
	}

	internal IFormaOperationServer getManagedIFormaOperationServer()
	{
		return m_managedInstance as IFormaOperationServer;
	}

	internal IFormaOperationServerManagedWrapper(IFormaOperationServer managedInstance)
		: base(managedInstance)
	{
	}
}
