/*
 * Wraps a proxy object in a shared manager that GetInstance creates lazily, stores one callback,
 * and writes posted notifications to the console. IsValidObject reads through to the proxy.
 * Disposal runs Dispose(true), then ReleaseUnmanagedResources(), then
 * ReleaseUnmanagedResources(true), which disposes the proxy when it is set. For example, context
 * "sync", title "Done" and message "Saved" print as "Notification [sync] <icon>/<duration>: Done:
 * Saved", with the enum names in place of the placeholders.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI;

internal class FormaNotificationManager :  IDisposable
{
	/// <summary>
	/// The first GetInstance call fills this through ??=, and every later call returns the same
	/// object.
	/// </summary>
	private static FormaNotificationManager s_instance;
	/// <summary>
	/// RegisterExtCallback is the only place that sets this, and a later registration replaces the
	/// earlier one.
	/// </summary>
	private IFormaNotificationManagerCallback m_callback;

	/// <summary>The session's manager (the host keeps one).</summary>
	internal static FormaNotificationManager GetInstance() =>
		s_instance ??= new FormaNotificationManager(new Autodesk.Revit.Proxy.UI.FormaNotificationManagerProxy());

	/// <summary>Sets the callback that runs a notification's link.</summary>
	internal void RegisterExtCallback(IFormaNotificationManagerCallback callback) => m_callback = callback;

	/// <summary>Shows a notification toast (here: printed).</summary>
	internal static void PostNotification(string context, string title, string message, string linkText, string linkData,
		FormaNotificationIcon icon, FormaNotificationDuration duration) =>
		Console.WriteLine($"Notification [{context}] {icon}/{duration}: {title}: {message}");

	/// <summary>
	/// Null when the constructor was given an object that is not a FormaNotificationManagerProxy.
	/// </summary>
	internal Autodesk.Revit.Proxy.UI.FormaNotificationManagerProxy m_proxy;

	public bool IsValidObject
	{
		get
		{
			// Throws NullReferenceException if m_proxy is null.
			bool isValidObject = getProxyAsFormaNotificationManagerProxy().IsValidObject;
			GC.KeepAlive(this);
			return isValidObject;
		}
	}

	internal FormaNotificationManager(object proxy)
	{
		m_proxy = proxy as Autodesk.Revit.Proxy.UI.FormaNotificationManagerProxy;
	}

	internal Autodesk.Revit.Proxy.UI.FormaNotificationManagerProxy getProxy()
	{
		return m_proxy;
	}

	internal Autodesk.Revit.Proxy.UI.FormaNotificationManagerProxy getProxyAsFormaNotificationManagerProxy()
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
	/// With disposing false the proxy is left untouched. The MarshalAs U1 attribute gives the bool
	/// a one-byte form whenever the call is marshalled.
	/// </summary>
	protected virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			Autodesk.Revit.Proxy.UI.FormaNotificationManagerProxy formaNotificationManagerProxy = m_proxy;
			if (formaNotificationManagerProxy != null)
			{
				((IDisposable)formaNotificationManagerProxy).Dispose();
			}
		}
		GC.KeepAlive(this);
	}

	/// <summary>
	/// True goes through ReleaseUnmanagedResources() and false through
	/// FinalizeUnmanagedResources().
	/// </summary>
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
