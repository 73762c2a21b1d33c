/*
 * Adapts a managed IElectricalAnalyticalLoadCombinationUIServer to the proxy-side
 * IElectricalAnalyticalLoadCombinationUIServerBase, converting incoming proxy objects into a
 * public Document and data object before the managed server runs.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.UI.Electrical;

namespace Autodesk.Revit.UI.Electrical;

internal class IElectricalAnalyticalLoadCombinationUIServerManagedWrapper : IExternalServerManagedWrapper, IElectricalAnalyticalLoadCombinationUIServerBase
{
	/// <summary>
	/// Both converters fill their targets by reference, and the server's bool is returned
	/// unchanged.
	/// </summary>
	public virtual bool ShowDialog(DocumentProxy document, ElectricalAnalyticalLoadCombinationUIDataProxy data)
	{
		Document document2 = null;
		PInvokeConverter.ConvertDocumentProxyToPublic(document, ref document2);
		ElectricalAnalyticalLoadCombinationUIData data2 = null;
		PInvokeConverter.ConvertToPublicElectricalAnalyticalLoadCombinationUIData(data, ref data2);
		bool result = getManagedIElectricalAnalyticalLoadCombinationUIServer().ShowDialog(document2, data2);
		// Keeps this wrapper reachable until the managed call has returned.
		GC.KeepAlive(this);
		return result;
	}

	internal IElectricalAnalyticalLoadCombinationUIServer getManagedIElectricalAnalyticalLoadCombinationUIServer()
	{
		// Gives null if the stored instance is not this interface.
		return m_managedInstance as IElectricalAnalyticalLoadCombinationUIServer;
	}

	internal IElectricalAnalyticalLoadCombinationUIServerManagedWrapper(IElectricalAnalyticalLoadCombinationUIServer managedInstance)
		: base(managedInstance)
	{
	}
}
