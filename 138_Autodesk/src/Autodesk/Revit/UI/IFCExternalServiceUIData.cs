/*
 * Wraps an IFCExternalServiceUIDataProxy in a public disposable object, and IsValidObject reads
 * through to that proxy. Dispose() runs Dispose(true), ReleaseUnmanagedResources() and
 * ReleaseUnmanagedResources(true), in that order, and the last of these disposes the proxy when
 * present.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI;

public class IFCExternalServiceUIData :  IDisposable
{
	/// <summary>
	/// Null if the constructor was given an object of another type, and in that case IsValidObject
	/// throws NullReferenceException.
	/// </summary>
	internal IFCExternalServiceUIDataProxy m_proxy;

	public bool IsValidObject
	{
		get
		{
			bool isValidObject = getProxyAsIFCExternalServiceUIDataProxy().IsValidObject;
			GC.KeepAlive(this);
			return isValidObject;
		}
	}

	internal IFCExternalServiceUIData(object proxy)
	{
		m_proxy = proxy as IFCExternalServiceUIDataProxy;
	}

	internal IFCExternalServiceUIDataProxy getProxy()
	{
		return m_proxy;
	}

	internal IFCExternalServiceUIDataProxy getProxyAsIFCExternalServiceUIDataProxy()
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
	/// Only the disposing path touches m_proxy; with false the method just keeps this alive.
	/// </summary>
	protected virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			IFCExternalServiceUIDataProxy iFCExternalServiceUIDataProxy = m_proxy;
			if (iFCExternalServiceUIDataProxy != null)
			{
				((IDisposable)iFCExternalServiceUIDataProxy).Dispose();
			}
		}
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Dispatches to ReleaseUnmanagedResources() on true and to FinalizeUnmanagedResources() on
	/// false.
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
