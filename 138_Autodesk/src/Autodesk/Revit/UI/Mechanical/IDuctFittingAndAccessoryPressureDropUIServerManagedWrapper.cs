/*
 * Adapts a managed IDuctFittingAndAccessoryPressureDropUIServer to
 * IDuctFittingAndAccessoryPressureDropUIServerBase. It returns the server's id as is and converts
 * proxy-side settings data to public form before ShowSettings runs.
 */
using System;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Proxy.UI.Mechanical;

namespace Autodesk.Revit.UI.Mechanical;

internal class IDuctFittingAndAccessoryPressureDropUIServerManagedWrapper : IExternalServerManagedWrapper, IDuctFittingAndAccessoryPressureDropUIServerBase
{
	public virtual Guid GetDBServerId()
	{
		Guid differentDBServerId = getManagedIDuctFittingAndAccessoryPressureDropUIServer().GetDBServerId();
		Guid result = default(Guid);
		result = differentDBServerId;
		GC.KeepAlive(this);
		return result;
	}

	/// <summary>
	/// ToPublicDuctFittingPressureDropUIData fills data2 by reference, and the server's bool is
	/// returned unchanged.
	/// </summary>
	public virtual bool ShowSettings(DuctFittingAndAccessoryPressureDropUIDataProxy data)
	{
		DuctFittingAndAccessoryPressureDropUIData data2 = null;
		PInvokeConverter.ToPublicDuctFittingPressureDropUIData(data, ref data2);
		bool result = getManagedIDuctFittingAndAccessoryPressureDropUIServer().ShowSettings(data2);
		// Keeps the wrapper reachable until ShowSettings has returned.
		GC.KeepAlive(this);
		return result;
	}

	internal IDuctFittingAndAccessoryPressureDropUIServer getManagedIDuctFittingAndAccessoryPressureDropUIServer()
	{
		// Null if the stored instance is of another type.
		return m_managedInstance as IDuctFittingAndAccessoryPressureDropUIServer;
	}

	internal IDuctFittingAndAccessoryPressureDropUIServerManagedWrapper(IDuctFittingAndAccessoryPressureDropUIServer managedInstance)
		: base(managedInstance)
	{
	}
}
