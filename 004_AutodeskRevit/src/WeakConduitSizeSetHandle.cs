/*
 * Holds a weak link to a native ConduitSizeSet in a separately allocated pointer block, so the
 * link can report when it no longer resolves to an object. isValid and getValidPtr both read the
 * target through Module1.getObject. Every dispose path erases the block through deleteWeakPointer.
 */
using System;
using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.DB.Electrical;

#pragma warning disable 1591

namespace Autodesk.Revit
{
        internal class WeakConduitSizeSetHandle : IDisposable
    {
private unsafe ConduitSizeSetWeakPtr*  m_weakPtr;

    /// <summary>
    /// False when no block is held or the block resolves to null.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe bool isValid() => m_weakPtr != null && Module1.getObject((ProxyLink*)m_weakPtr) != null;

private   void dispose()
{
    deleteWeakPointer();
}


private   void   finalize()
{
    deleteWeakPointer();
}


    internal unsafe ConduitSizeSet*  getValidPtr()
{
    Module1.validateManagedInstance(m_weakPtr);
    var target = (ConduitSizeSet*)Module1.getObject((ProxyLink*)m_weakPtr);
    Module1.validateNativeInstance(target);
    System.GC.KeepAlive(this);
    return target;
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
    // Nulled in finally, so a throwing erase is never repeated and later calls do nothing.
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
