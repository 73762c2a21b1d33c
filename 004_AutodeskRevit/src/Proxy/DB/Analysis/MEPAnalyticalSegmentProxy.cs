/*
 * Wraps a native MEPAnalyticalSegment for managed code, either owning it through m_pOwnedObject or
 * reaching it through a MEPAnalyticalSegmentWeakRef, never both.
 * getNativeObjectAsMEPAnalyticalSegment hands out the pointer and throws once neither source
 * yields one. Dispose releases an owned object first, then frees the weak handle.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.Exceptions;

namespace Autodesk.Revit.Proxy.DB.Analysis;

internal class MEPAnalyticalSegmentProxy : IDisposable
{
	protected readonly MEPAnalyticalSegmentWeakRef m_wpRefObject;

	protected unsafe MEPAnalyticalSegment* m_pOwnedObject;

	/// <summary>
	/// With <paramref name="owned"/> the proxy keeps the native object and releases it on dispose;
	/// otherwise it only holds a weak link to it.
	/// </summary>
	internal unsafe MEPAnalyticalSegmentProxy(MEPAnalyticalSegment* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
	{
		m_wpRefObject = new MEPAnalyticalSegmentWeakRef();
		if (owned)
		{
			m_pOwnedObject = @object;
		}
		else
		{
			m_wpRefObject.assign(@object);
		}
	}

	internal virtual unsafe void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		// Weak-linked proxies and ones already released return here, so a second release does
		// nothing.
		MEPAnalyticalSegment* ownedObject = m_pOwnedObject;
		if (ownedObject == null)
		{
			return;
		}
		if (disposing)
		{
			MEPAnalyticalSegment* disposedObject = ownedObject;
			Module1.ugw(disposedObject);
			Module1.udf(disposedObject);
		}
		else if (Module1.wrr() != null)
		{
			// On the non-disposing path, when Module1.wrr() is non-null the object goes to the
			// DiscardedObjectsHospice taken from it instead of being deleted here.
			DiscardedObjectsHospice* hospice = Module1.twb(Module1.wrr());
			ownedObject = m_pOwnedObject;
			Module1.qlu(hospice, ownedObject);
		}
		else if (Module1.wrq())
		{
			// With no hospice, the object is deleted only when Module1.wrq() is true; the pointer
			// below is cleared either way.
			ownedObject = m_pOwnedObject;
			MEPAnalyticalSegment* finalizedObject = ownedObject;
			if (finalizedObject != null)
			{
				Module1.ugw(finalizedObject);
				Module1.udf(finalizedObject);
			}
		}
		m_pOwnedObject = null;
	}

	public unsafe bool IsValidObject
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			// An owned object counts as valid without further checks; otherwise validity comes
			// from the weak link.
			bool valid = ((m_pOwnedObject != null) ? true : (m_wpRefObject.isValid() ? true : false));
			GC.KeepAlive(this);
			return valid;
		}
	}

	protected unsafe MEPAnalyticalSegment* getValidObject()
	{
		MEPAnalyticalSegment* ownedObject = m_pOwnedObject;
		// The owned pointer takes priority, and a null from either source becomes
		// InvalidObjectExceptionProxy.
		MEPAnalyticalSegment* validObject = ((ownedObject != null) ? ownedObject : m_wpRefObject.getValidPtr());
		if (validObject == null)
		{
			throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIMEPAnalyticalSegmentProxy.cpp", 484, "Autodesk::Revit::Proxy::DB::Analysis::MEPAnalyticalSegmentProxy::getValidObject"), "Cannot access disposed object of type MEPAnalyticalSegment.");
		}
		GC.KeepAlive(this);
		return validObject;
	}

	internal unsafe MEPAnalyticalSegment* getNativeObjectAsMEPAnalyticalSegment()
	{
		return getValidObject();
	}

	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			// The weak handle is freed in finally, so a release that throws cannot leave it
			// allocated.
			try
			{
				ReleaseUnmanagedResources(disposing: true);
			}
			finally
			{
				m_wpRefObject.Dispose();
			}
		}
		else
		{
			ReleaseUnmanagedResources(disposing: false);
		}
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}
}
