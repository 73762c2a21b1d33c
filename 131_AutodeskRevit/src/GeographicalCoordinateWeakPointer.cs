/*
 * Lets managed code reach a native GeographicalCoordinate through a handle it does not own.
 * getValidPtr resolves the handle through Module1.fsa on each call and throws
 * InvalidObjectExceptionProxy in two distinct cases: no handle is held, or the handle resolves to
 * null. deleteWeakPointer releases the handle at most once and clears the field. Dispose,
 * OnDispose and OnFinalize all go through deleteWeakPointer, so after any of them getValidPtr
 * fails with the first exception.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Revit
{
	internal partial class GeographicalCoordinateWeakPointer : IDisposable
	{
		/// <summary>
		/// Null means no handle is held, which getValidPtr reports as an invalid managed wrapper
		/// rather than a deleted target.
		/// </summary>
		private unsafe GeographicalCoordinateHandle* m_weakPtr;

		/// <summary>
		/// Chains to the one-argument constructor with a null argument.
		/// </summary>
		internal unsafe GeographicalCoordinateWeakPointer()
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

		internal unsafe GeographicalCoordinate* getValidPtr()
		{
			if (m_weakPtr == null)
			{
				string msg = "The managed object is not valid.";
				throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\GeolocationServices\\GeolocationServicesDBAPI\\Source\\GeolocationServicesDBAPIManagedWeakPointer.h", 68, "Autodesk::Revit::GeolocationServicesDBAPIManagedWeakPointer<class GeographicalCoordinate>::getValidPtr"), msg);
			}
			GeographicalCoordinate* result = (GeographicalCoordinate*)Module1.fsa((ProxyLink*)m_weakPtr);
			if (result == null)
			{
				string msg2 = "The referenced object is not valid, possibly because it has been deleted from the database, or its creation was undone.";
				throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\GeolocationServices\\GeolocationServicesDBAPI\\Source\\GeolocationServicesDBAPIManagedWeakPointer.h", 73, "Autodesk::Revit::GeolocationServicesDBAPIManagedWeakPointer<class GeographicalCoordinate>::getValidPtr"), msg2);
			}
			// Keeps this wrapper reachable until the pointer has been resolved, so finalization
			// cannot release the handle partway through the call.
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// The finally nulls the field even if the release call throws, so a later Dispose or
		/// finalizer call finds null and skips the release.
		/// </summary>
		private unsafe void deleteWeakPointer()
		{
			try
			{
				if (m_weakPtr != null)
				{
					Module1.fbm(m_weakPtr, 1u);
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
			// Disposal has already released the handle, so the finalizer has nothing left to do.
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
