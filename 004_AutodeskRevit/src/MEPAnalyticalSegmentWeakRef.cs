/*
 * Gives a non-owning link to a native MEPAnalyticalSegment. assign allocates a handle bound to the
 * object, and isValid reports whether that handle still yields an object. getValidPtr returns the
 * object after Module1 checks, and Dispose frees only the handle.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Revit;

internal class MEPAnalyticalSegmentWeakRef : IDisposable
{
	private unsafe MEPAnalyticalSegmentHandle* m_weakPtr;

	/// <summary>
	/// Drops any earlier link, then links to <paramref name="pObject"/> without owning it.
	/// </summary>
	internal unsafe void assign(MEPAnalyticalSegment* pObject)
	{
		deleteWeakPointer();
		m_weakPtr = (MEPAnalyticalSegmentHandle*)Module1.@new(8uL);
		Module1.setObject((ProxyLink*)m_weakPtr, (ReferenceableClass*)pObject);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe bool isValid() => m_weakPtr != null && Module1.getObject((ProxyLink*)m_weakPtr) != null;

	internal unsafe MEPAnalyticalSegment* getValidPtr()
	{
		// The handle is checked before use and the result after it. GC.KeepAlive keeps this
		// wrapper reachable until the pointer has been read.
		Module1.validateManagedInstance(m_weakPtr);
		MEPAnalyticalSegment* target = (MEPAnalyticalSegment*)Module1.getObject((ProxyLink*)m_weakPtr);
		Module1.validateNativeInstance(target);
		GC.KeepAlive(this);
		return target;
	}

	private unsafe void deleteWeakPointer()
	{
		try
		{
			MEPAnalyticalSegmentHandle* handle = m_weakPtr;
			if (handle != null)
			{
				Module1.pqp(handle, 1u);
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
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}
}
