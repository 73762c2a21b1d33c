/*
 * Keeps a weak link to a native ConnectionValidationWarning. assign replaces any existing link
 * with a newly allocated pointer block set to the warning's referenceable object. getValidPtr
 * reads the target back with validation, and each dispose path erases the block through
 * deleteWeakPointer.
 */
using System;
using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.DB.Electrical;

#pragma warning disable 1591

namespace Autodesk.Revit
{
        internal class WeakConnectionValidationWarningHandle : IDisposable
    {
private unsafe ConnectionValidationWarningWeakPtr*  m_weakPtr;

internal unsafe  WeakConnectionValidationWarningHandle()
{
    m_weakPtr = null;
}


private   void dispose()
{
    deleteWeakPointer();
}


private   void   finalize()
{
    deleteWeakPointer();
}


    internal unsafe   void assign(ConnectionValidationWarning* pObject)
{
    // The old block is erased first, so a failure below leaves the handle empty rather than
    // holding the previous link.
    deleteWeakPointer();
    var pSmartPointer = (ConnectionValidationWarningWeakPtr*)Module1.@new((ulong)8);
    var succeeded = false;
    try
    {
        if (pSmartPointer != null)
        {
            var @object = default(ReferenceableClass*);
            // A null warning still gets a block, linked to a null object.
            if (pObject != null)
            {
                @object = Module1.getValue((ReferenceableClass*)pObject);
            }
            Module1.setObject((ProxyLink*)pSmartPointer, @object);
            {
                // Stored only after setObject returns, so the handle never keeps a half-set block.
                m_weakPtr = pSmartPointer;
            }
            succeeded = true;
            return;
        }
        // Reached only when allocation returned null; the handle stays empty and the call counts
        // as a success.
        m_weakPtr = null;
    succeeded = true;
    }
    finally
    {
        // Only an exception from getValue or setObject leaves succeeded false; the block, never
        // stored, is then freed.
        if (!succeeded)
        {
            Module1.delete(pSmartPointer, 8ul);
        }
    }
}


    internal unsafe ConnectionValidationWarning*  getValidPtr()
{
    Module1.validateManagedInstance(m_weakPtr);
    var target = (ConnectionValidationWarning*)Module1.getObject((ProxyLink*)m_weakPtr);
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
    // Nulled even if erase throws, which makes repeated calls harmless.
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
