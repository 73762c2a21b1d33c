/*
 * Weakly links a FabricationConfigurationInfo that FabricationConfigurationInfoProxy does not own.
 * assign allocates a pointer block and sets it to the given object, and isValid and getValidPtr
 * resolve the target through Module1.getObject. Every dispose path erases the block via
 * deleteWeakPointer.
 */
using System;
using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.DB;

#pragma warning disable 1591

namespace Autodesk.Revit
{
        internal class WeakFabricationConfigurationHandle : IDisposable
    {
private unsafe FabricationConfigurationInfoWeakPtr*  m_weakPtr;

    /// <summary>
    /// Drops any earlier link, then links to <paramref name="pObject"/> without owning it.
    /// </summary>
    internal unsafe void assign(FabricationConfigurationInfo* pObject)
    {
    	deleteWeakPointer();
    	m_weakPtr = (FabricationConfigurationInfoWeakPtr*)Module1.@new(8uL);
    	// The object pointer is cast straight to ReferenceableClass without a null check, so a
    	// null argument yields a block linked to null.
    	Module1.setObject((ProxyLink*)m_weakPtr, (ReferenceableClass*)pObject);
    }

    /// <summary>
    /// True only for a held block that still resolves to a non-null object; this decides
    /// IsValidObject for unowned proxies.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe bool isValid() => m_weakPtr != null && Module1.getObject((ProxyLink*)m_weakPtr) != null;

    internal unsafe FabricationConfigurationInfo* getValidPtr()
    {
    	Module1.validateManagedInstance(m_weakPtr);
    	FabricationConfigurationInfo* target = (FabricationConfigurationInfo*)Module1.getObject((ProxyLink*)m_weakPtr);
    	Module1.validateNativeInstance(target);
    	GC.KeepAlive(this);
    	return target;
    }

private   void dispose()
{
    deleteWeakPointer();
}


private   void   finalize()
{
    deleteWeakPointer();
}


private unsafe   void deleteWeakPointer()
{
try
{
    var @object = m_weakPtr;
    if (@object != null)
    {
        _ = Module1.erase(@object, (uint)1);
    }
}
finally
{
    // Nulled in finally, so a throwing erase still leaves the handle empty.
    m_weakPtr = null;
}
}

/// <inheritdoc />

        protected virtual    void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
{
    if (disposing)
{
        deleteWeakPointer();
}
    else
{
    deleteWeakPointer();
}
}


// Resource Acquisition Is Initialization (RAII) Pattern


public    void Dispose()
{
    Dispose(true);
    System.GC.SuppressFinalize(this);
    System.GC.KeepAlive(this);
}
    }
}
