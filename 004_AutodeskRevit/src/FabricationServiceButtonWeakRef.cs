/*
 * Holds a non-owning link from managed code to a native FabricationServiceButton through a small
 * native handle. assign swaps in a fresh handle, and isValid and getValidPtr read through it.
 * Dispose frees the handle, and no method here deletes the button itself.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Revit;

internal class FabricationServiceButtonWeakRef : IDisposable
{
	private unsafe FabricationServiceButtonHandle* m_weakPtr;

	/// <summary>
	/// Drops any earlier link, then links to <paramref name="pObject"/> without owning it.
	/// </summary>
	internal unsafe void assign(FabricationServiceButton* pObject)
	{
		deleteWeakPointer();
		// A new 8-byte handle is made on each assign, and the call above frees any earlier one
		// first so handles do not pile up.
		m_weakPtr = (FabricationServiceButtonHandle*)Module1.@new(8uL);
		Module1.setObject((ProxyLink*)m_weakPtr, (ReferenceableClass*)pObject);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe bool isValid() => m_weakPtr != null && Module1.getObject((ProxyLink*)m_weakPtr) != null;

	internal unsafe FabricationServiceButton* getValidPtr()
	{
		Module1.validateManagedInstance(m_weakPtr);
		FabricationServiceButton* target = (FabricationServiceButton*)Module1.tsp((ProxyLink*)m_weakPtr);
		Module1.validateNativeInstance(target);
		GC.KeepAlive(this);
		return target;
	}

	private unsafe void deleteWeakPointer()
	{
		try
		{
			FabricationServiceButtonHandle* handle = m_weakPtr;
			if (handle != null)
			{
				Module1.pqq(handle, 1u);
			}
		}
		finally
		{
			// The field is cleared in finally, so even a failing free leaves no stale pointer for
			// a later call to free again.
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
