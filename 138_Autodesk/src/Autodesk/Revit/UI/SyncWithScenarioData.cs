/*
 * Carries sync-with-scenario settings as IExternalData around a SyncWithScenarioDataProxy. It can
 * either wrap an existing proxy or have PInvokeConverter create a new one. The CheckDisconnect and
 * SyncImmediately flags are auto-properties of this object and are not read from the proxy.
 * Dispose() disposes the proxy through Dispose(true) and ReleaseUnmanagedResources(true).
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.Revit.UI;

internal class SyncWithScenarioData : IExternalData,  IDisposable
{
	/// <summary>
	/// Null when the wrapping constructor gets an object of another type, and IsValidObject then
	/// throws NullReferenceException.
	/// </summary>
	internal Autodesk.Revit.Proxy.UI.SyncWithScenarioDataProxy m_proxy;

	public bool IsValidObject
	{
		get
		{
			bool isValidObject = getProxyAsSyncWithScenarioDataProxy().IsValidObject;
			GC.KeepAlive(this);
			return isValidObject;
		}
	}

	/// <summary>Whether the sync first checks that the document is still connected to its scenario.</summary>
	public bool CheckDisconnect { get; set; } = true;

	/// <summary>Whether the sync runs at once instead of being deferred.</summary>
	public bool SyncImmediately { get; set; }

	/// <summary>
	/// Wraps the given proxy, but CheckDisconnect still starts true and SyncImmediately false,
	/// whatever the proxy holds.
	/// </summary>
	internal SyncWithScenarioData(object proxy)
	{
		m_proxy = proxy as Autodesk.Revit.Proxy.UI.SyncWithScenarioDataProxy;
	}

	/// <summary>
	/// Creates a fresh proxy through PInvokeConverter, with the same flag defaults.
	/// </summary>
	internal SyncWithScenarioData()
	{
		m_proxy = PInvokeConverter.CreateSyncWithScenarioDataProxy();
		GC.KeepAlive(this);
	}

	internal Autodesk.Revit.Proxy.UI.SyncWithScenarioDataProxy getProxy()
	{
		return m_proxy;
	}

	internal Autodesk.Revit.Proxy.UI.SyncWithScenarioDataProxy getProxyAsSyncWithScenarioDataProxy()
	{
		return getProxy();
	}

	private void ReleaseUnmanagedResources()
	{
		ReleaseUnmanagedResources(true);
		GC.SuppressFinalize(this);
	}

	private void FinalizeUnmanagedResources()
	{
		ReleaseUnmanagedResources(false);
	}

	/// <summary>
	/// With disposing false nothing is released.
	/// </summary>
	protected virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			Autodesk.Revit.Proxy.UI.SyncWithScenarioDataProxy syncWithScenarioDataProxy = m_proxy;
			if (syncWithScenarioDataProxy != null)
			{
				((IDisposable)syncWithScenarioDataProxy).Dispose();
			}
		}
		GC.KeepAlive(this);
	}

	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			ReleaseUnmanagedResources();
			return;
		}
		FinalizeUnmanagedResources();
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}
}
