/*
 * Wraps a native handle used to reach a GeolocationData without owning it. getValidPtr resolves
 * the handle with Module1.fsa and throws InvalidObjectExceptionProxy if the handle is absent or
 * resolves to null. deleteWeakPointer calls Module1.fbn on a non-null handle and always clears the
 * field. Dispose, OnDispose and OnFinalize all share that path, so the handle is released at most
 * once.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Revit
{
	internal partial class GeolocationDataWeakPointer : IDisposable
	{
		/// <summary>
		/// A null value here is the signal getValidPtr uses to report "The managed object is not
		/// valid."
		/// </summary>
		private unsafe GeolocationDataHandle* m_weakPtr;

		private unsafe void OnDispose()
		{
			deleteWeakPointer();
		}

		private unsafe void OnFinalize()
		{
			deleteWeakPointer();
		}

		internal unsafe GeolocationData* getValidPtr()
		{
			if (m_weakPtr == null)
			{
				string msg = "The managed object is not valid.";
				throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\GeolocationServices\\GeolocationServicesDBAPI\\Source\\GeolocationServicesDBAPIManagedWeakPointer.h", 68, "Autodesk::Revit::GeolocationServicesDBAPIManagedWeakPointer<class GeolocationData>::getValidPtr"), msg);
			}
			// The handle is resolved again on every call; the pointer is not cached between calls.
			GeolocationData* result = (GeolocationData*)Module1.fsa((ProxyLink*)m_weakPtr);
			if (result == null)
			{
				string msg2 = "The referenced object is not valid, possibly because it has been deleted from the database, or its creation was undone.";
				throw new Autodesk.Revit.Proxy.Exceptions.InvalidObjectExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\GeolocationServices\\GeolocationServicesDBAPI\\Source\\GeolocationServicesDBAPIManagedWeakPointer.h", 73, "Autodesk::Revit::GeolocationServicesDBAPIManagedWeakPointer<class GeolocationData>::getValidPtr"), msg2);
			}
			// Keeps the wrapper alive until the lookup is done, so its handle cannot be released
			// concurrently by finalization.
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// The finally runs even if the release fails, so a second call sees null and skips
		/// Module1.fbn.
		/// </summary>
		private unsafe void deleteWeakPointer()
		{
			try
			{
				if (m_weakPtr != null)
				{
					Module1.fbn(m_weakPtr, 1u);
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
			// Skips finalization because Dispose(true) has already released the handle.
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
