using System;
using System.Runtime.InteropServices;

namespace Autodesk.Revit;

/// <summary>
/// Holds only a handle; disposing it releases the handle, not the segment it points to.
/// </summary>
internal class MEPAnalyticalSegmentWeakRef : IDisposable
{
	private unsafe MEPAnalyticalSegmentHandle* m_weakPtr;

	private unsafe void deleteWeakPointer()
	{
		try
		{
			MEPAnalyticalSegmentHandle* handle = m_weakPtr;
			if (handle != null)
			{
				// Skipped for a null handle; the finally clears the field even when this call
				// throws.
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
