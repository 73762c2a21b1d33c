/*
 * Holds sole ownership of one native ConduitSizeIterator pointer and frees it at most once. The
 * constructor stores the pointer, internal callers read it back through
 * getNativeObjectAsConduitSizeIterator, and Dispose() routes through Dispose(true) into
 * ReleaseUnmanagedResources. That method destructs and deletes the native object, then nulls the
 * field. Any later access then throws InvalidObjectExceptionProxy instead of touching freed
 * memory.
 */
using System;
using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace Autodesk.Revit.Proxy.DB.Electrical
{
    /// <summary>
    /// Member ConduitSizeIteratorProxy : wraps ConduitSizeIterator
    /// </summary>

    internal class ConduitSizeIteratorProxy : IDisposable
    {
/// <summary>
/// Null means released or never set; getValidObject turns that into InvalidObjectExceptionProxy.
/// </summary>
protected unsafe ConduitSizeIterator*  m_pOwnedObject = null;
internal unsafe  ConduitSizeIteratorProxy(ConduitSizeIterator* @object)
{
    m_pOwnedObject = @object;
    // The field is assigned first, but for a null argument it stays null, so after the throw
    // nothing is left to free.
    if (@object == null)
    {
        throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIConduitSizesProxy.cpp", 217, "Autodesk::Revit::Proxy::DB::Electrical::ConduitSizeIteratorProxy::ConduitSizeIteratorProxy"), "object");
    }
}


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
    // The field is already null after a release, so repeated calls do nothing.
    if (@object != null)
    {
        if (disposing)
        {
            var toDelete = @object;
            Module1.ConduitSizeIterator_Destruct(toDelete);
            Module1.delete(toDelete, 32ul);
        }
        else
        {
            // On the non-disposing path nothing is deleted in place. The pointer is scheduled with
            // the discarded-objects hospice when one exists, destructed and deleted directly only
            // during a transaction rollback, and otherwise just unlinked from this proxy.
            if (Module1.discardedObjectsHospice() != null)
            {
                var hospice = Module1.getHospice(Module1.discardedObjectsHospice());
                @object = m_pOwnedObject;
                Module1.DiscardedObjectsHospice_scheduleDelete_ConduitSizeIterator(hospice, @object);
            }
            else
            {
                if (Module1.isRollingBackTransaction())
                {
                    @object = m_pOwnedObject;
                    var toDelete = @object;
                    if (toDelete != null)
                    {
                        Module1.ConduitSizeIterator_Destruct(toDelete);
                        Module1.delete(toDelete, 32ul);
                    }
                }
            }
        }
        // Cleared on every branch, so getValidObject throws from here on.
        m_pOwnedObject = null;
    }
}


protected unsafe  ConduitSizeIterator* getValidObject()
{
    var @object = m_pOwnedObject;
    if (@object == null)
    {
        throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIConduitSizesProxy.cpp", 343, "Autodesk::Revit::Proxy::DB::Electrical::ConduitSizeIteratorProxy::getValidObject"), "Cannot access disposed object of type ConduitSizeIterator.");
    }
    return @object;
}


internal unsafe  ConduitSizeIterator* getNativeObjectAsConduitSizeIterator()
{
    return getValidObject();
}

/// <inheritdoc />

    protected virtual    void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
{
    if (disposing)
{
        ReleaseUnmanagedResources(true);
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
