/*
 * Gives managed code non-owning access to a native GeolocationJsonRecord through a handle. Each
 * getValidPtr call resolves the handle through Module1.fsa. A null handle and a null resolution
 * raise two separately worded InvalidObjectExceptionProxy errors. Releasing the handle is
 * centralised in deleteWeakPointer, which Dispose, OnDispose and OnFinalize all call. It invokes
 * Module1.fbk once and then nulls the field, so later calls are no-ops and later lookups throw.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Revit
{
	internal partial class GeolocationJsonRecordWeakPointer : IDisposable
	{
		/// <summary>
		/// Null once released; getValidPtr checks it first.
		/// </summary>
		private unsafe GeolocationJsonRecordHandle* m_weakPtr;

		/// <summary>
		/// Delegates to the one-argument constructor with null.
		/// </summary>
		internal unsafe GeolocationJsonRecordWeakPointer()
			: this(null)
		{
		}

		private unsafe void OnDispose()
		{
			deleteWeakPointer();
		}

		private unsafe void OnFinalize()
		{
			deleteWeakPointer();
		}

		internal unsafe GeolocationJsonRecord* getValidPtr()
		{
			if (m_weakPtr == null)
			{
				string msg = "The managed object is not valid.";
				throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\GeolocationServices\\GeolocationServicesDBAPI\\Source\\GeolocationServicesDBAPIManagedWeakPointer.h", 68, "Autodesk::Revit::GeolocationServicesDBAPIManagedWeakPointer<class GeolocationJsonRecord>::getValidPtr"), msg);
			}
			GeolocationJsonRecord* result = (GeolocationJsonRecord*)Module1.fsa((ProxyLink*)m_weakPtr);
			// The second check separates "handle exists but target is gone" from the
			// missing-handle case above.
			if (result == null)
			{
				string msg2 = "The referenced object is not valid, possibly because it has been deleted from the database, or its creation was undone.";
				throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\GeolocationServices\\GeolocationServicesDBAPI\\Source\\GeolocationServicesDBAPIManagedWeakPointer.h", 73, "Autodesk::Revit::GeolocationServicesDBAPIManagedWeakPointer<class GeolocationJsonRecord>::getValidPtr"), msg2);
			}
			// Keeps this object reachable until the lookup returns, so the handle is not released
			// during it.
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Clearing in the finally stops Module1.fbk from running twice on the same handle if
		/// disposal and finalization both occur.
		/// </summary>
		private unsafe void deleteWeakPointer()
		{
			try
			{
				if (m_weakPtr != null)
				{
					Module1.fbk(m_weakPtr, 1u);
				}
			}
			finally
			{
				m_weakPtr = null;
			}
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			deleteWeakPointer();
		}

		public void Dispose()
		{
			Dispose(true);
			// After Dispose(true) the handle is already released, so the finalizer is skipped.
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
