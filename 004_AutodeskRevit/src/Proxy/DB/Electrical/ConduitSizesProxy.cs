/*
 * Reaches a native ConduitSizeSet either through a pointer it owns or through a
 * WeakConduitSizeSetHandle. The owned pointer takes precedence: IsValidObject and getValidObject
 * fall back to the weak handle only when it is null. Dispose(true) releases and deletes the owned
 * set and then, in a finally block, disposes the weak handle. Dispose(false) touches only the
 * owned pointer.
 */
using System;
using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace Autodesk.Revit.Proxy.DB.Electrical
{
    /// <summary>
    /// Member ConduitSizesProxy : wraps ConduitSizeSet
    /// </summary>

    internal class ConduitSizesProxy : IDisposable
    {
        /// <summary>
        /// Used only while m_pOwnedObject is null, and disposed only on the Dispose(true) path.
        /// </summary>
        protected readonly Autodesk.Revit.WeakConduitSizeSetHandle m_wpRefObject;
protected unsafe ConduitSizeSet*  m_pOwnedObject = null;

private   void dispose()
{
    ReleaseUnmanagedResources(true);
}


private   void   finalize()
{
    ReleaseUnmanagedResources(false);
}


    internal virtual unsafe  void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
{
    var @object = m_pOwnedObject;
    if (@object != null)
    {
        if (disposing)
        {
            var toDelete = @object;
            // Release precedes Delete, here and on the rollback path.
            Module1.ConduitSizeSet_Release(toDelete);
            Module1.ConduitSizeSet_Delete(toDelete);
        }
        else
        {
            // Without disposing, a present hospice takes the set for later deletion. Otherwise the
            // set is freed only during a transaction rollback, and in all other cases it is just
            // unlinked.
            if (Module1.discardedObjectsHospice() != null)
            {
                var hospice = Module1.getHospice(Module1.discardedObjectsHospice());
                @object = m_pOwnedObject;
                Module1.DiscardedObjectsHospice_scheduleDelete_ConduitSizeSet(hospice, @object);
            }
            else
            {
                if (Module1.isRollingBackTransaction())
                {
                    @object = m_pOwnedObject;
                    var toDelete = @object;
                    if (toDelete != null)
                    {
                        Module1.ConduitSizeSet_Release(toDelete);
                        Module1.ConduitSizeSet_Delete(toDelete);
                    }
                }
            }
        }
        m_pOwnedObject = null;
    }
}


public unsafe   bool IsValidObject
{
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
        var isValid = default(bool);
        // An owned pointer counts as valid without any native query; otherwise the handle must
        // hold a link whose target still resolves.
        if (m_pOwnedObject != null)
        {
            isValid = true;
        }
        else
        {
            isValid = m_wpRefObject.isValid();
        }
        System.GC.KeepAlive(this);
        return isValid;
    }
}




protected unsafe  ConduitSizeSet* getValidObject()
{
    var validObject = default(ConduitSizeSet*);
    var @object = m_pOwnedObject;
    if (@object != null)
    {
        validObject = @object;
    }
    else
    {
        validObject = m_wpRefObject.getValidPtr();
    }
    // Null means the owned set was released and the weak link is empty or its target is gone.
    if (validObject == null)
    {
        throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIConduitSizesProxy.cpp", 463, "Autodesk::Revit::Proxy::DB::Electrical::ConduitSizesProxy::getValidObject"), "Cannot access disposed object of type ConduitSizeSet.");
    }
    System.GC.KeepAlive(this);
    return validObject;
}


internal unsafe  ConduitSizeSet* getNativeObjectAsConduitSizeSet()
{
    return getValidObject();
}

/// <inheritdoc />

    protected virtual    void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
{
    if (disposing)
{
try
{
    ReleaseUnmanagedResources(true);
}
finally
{
    // In finally so the weak link is still erased if releasing the owned set throws.
    m_wpRefObject.Dispose();
}
}
    else
{
    ReleaseUnmanagedResources(false);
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
