using System;
using System.Runtime.InteropServices;

namespace Autodesk.Revit;

/// <summary>
/// Holds a weak link to a native fabrication rod info; disposing it releases the link, never the rod info.
/// </summary>
internal class WeakObjectRef : IDisposable
{
	private unsafe ProxyLink* m_weakPtr;

	internal unsafe void assign(FabricationRodInfo* pObject)
	{
		deleteWeakPointer();
		m_weakPtr = (ProxyLink*)Module1.@new(8uL);
		Module1.setObject(m_weakPtr, (ReferenceableClass*)pObject);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe bool isValid() => m_weakPtr != null && Module1.getObject(m_weakPtr) != null;

	internal unsafe FabricationRodInfo* getValidPtr()
	{
		Module1.validateManagedInstance(m_weakPtr);
		FabricationRodInfo* target = (FabricationRodInfo*)Module1.getObject(m_weakPtr);
		Module1.validateNativeInstance(target);
		GC.KeepAlive(this);
		return target;
	}

	private unsafe void deleteWeakPointer()
	{
		try
		{
			ProxyLink* link = m_weakPtr;
			if (link != null)
			{
				Module1.erase(link, 1u);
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
