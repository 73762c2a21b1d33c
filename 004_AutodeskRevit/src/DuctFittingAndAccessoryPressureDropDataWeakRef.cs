using System;
using System.Runtime.InteropServices;

namespace Autodesk.Revit;

/// <summary>
/// Holds a weak link to a native duct fitting and accessory pressure-drop data object; disposing it releases the link, never the data.
/// </summary>
internal class DuctFittingAndAccessoryPressureDropDataWeakRef : IDisposable
{
	private unsafe ProxyLink* m_weakPtr;

	internal unsafe void assign(global::DuctFittingAndAccessoryPressureDropData* pObject)
	{
		deleteWeakPointer();
		m_weakPtr = (ProxyLink*)Module1.@new(8uL);
		Module1.setObject(m_weakPtr, (ReferenceableClass*)pObject);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe bool isValid() => m_weakPtr != null && Module1.getObject(m_weakPtr) != null;

	internal unsafe global::DuctFittingAndAccessoryPressureDropData* getValidPtr()
	{
		Module1.validateManagedInstance(m_weakPtr);
		global::DuctFittingAndAccessoryPressureDropData* target = (global::DuctFittingAndAccessoryPressureDropData*)Module1.getObject(m_weakPtr);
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
