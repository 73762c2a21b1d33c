/*
 * Holds a non-owning handle to a native GeolocationBoundingBox. The handle is resolved on demand
 * in getValidPtr through Module1.fsa. A missing handle and a handle that resolves to null raise
 * separate InvalidObjectExceptionProxy errors, each with its own message. Every release path,
 * whether Dispose, OnDispose or OnFinalize, ends in deleteWeakPointer. That method calls
 * Module1.fbl once for a non-null handle and then clears the field, so repeated disposal does
 * nothing more.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Revit
{
	internal partial class GeolocationBoundingBoxWeakPointer : IDisposable
	{
		/// <summary>
		/// Cleared by deleteWeakPointer; a null value makes getValidPtr throw before any lookup is
		/// attempted.
		/// </summary>
		private unsafe GeolocationBoundingBoxHandle* m_weakPtr;

		/// <summary>
		/// Passes null to the one-argument constructor.
		/// </summary>
		internal unsafe GeolocationBoundingBoxWeakPointer()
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

		internal unsafe GeolocationBoundingBox* getValidPtr()
		{
			if (m_weakPtr == null)
			{
				string msg = "The managed object is not valid.";
				throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\GeolocationServices\\GeolocationServicesDBAPI\\Source\\GeolocationServicesDBAPIManagedWeakPointer.h", 68, "Autodesk::Revit::GeolocationServicesDBAPIManagedWeakPointer<class GeolocationBoundingBox>::getValidPtr"), msg);
			}
			GeolocationBoundingBox* result = (GeolocationBoundingBox*)Module1.fsa((ProxyLink*)m_weakPtr);
			// A null result means the handle still exists but no longer leads to a live object.
			if (result == null)
			{
				string msg2 = "The referenced object is not valid, possibly because it has been deleted from the database, or its creation was undone.";
				throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\GeolocationServices\\GeolocationServicesDBAPI\\Source\\GeolocationServicesDBAPIManagedWeakPointer.h", 73, "Autodesk::Revit::GeolocationServicesDBAPIManagedWeakPointer<class GeolocationBoundingBox>::getValidPtr"), msg2);
			}
			// Prevents this wrapper from being collected, and its handle released, before the
			// lookup above finishes.
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Nulling the field in the finally guarantees a single release attempt, even when
		/// Module1.fbl throws.
		/// </summary>
		private unsafe void deleteWeakPointer()
		{
			try
			{
				if (m_weakPtr != null)
				{
					Module1.fbl(m_weakPtr, 1u);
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
			// Finalization is suppressed because the handle is already gone after Dispose(true).
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
