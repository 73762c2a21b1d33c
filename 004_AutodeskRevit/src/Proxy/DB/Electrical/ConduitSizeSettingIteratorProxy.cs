/*
 * Owns a native ConduitSizeSettingIterator pointer supplied at construction and frees it at most
 * once. getNativeObjectAsConduitSizeSettingIterator hands the pointer to internal callers after
 * getValidObject confirms it has not been released. Dispose() calls Dispose(true), which makes
 * ReleaseUnmanagedResources destruct and delete the iterator and null the field.
 */
using System;
using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace Autodesk.Revit.Proxy.DB.Electrical
{
    /// <summary>
    /// Member ConduitSizeSettingIteratorProxy : wraps ConduitSizeSettingIterator
    /// </summary>

    internal class ConduitSizeSettingIteratorProxy : IDisposable
    {
/// <summary>
/// Null once released; getValidObject reports that as a disposed object.
/// </summary>
protected unsafe ConduitSizeSettingIterator*  m_pOwnedObject = null;
internal unsafe  ConduitSizeSettingIteratorProxy(ConduitSizeSettingIterator* @object)
{
    m_pOwnedObject = @object;
    // The null check follows the assignment, so a failed construction leaves the field null.
    if (@object == null)
    {
        throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIConduitSizesElemProxy.cpp", 32, "Autodesk::Revit::Proxy::DB::Electrical::ConduitSizeSettingIteratorProxy::ConduitSizeSettingIteratorProxy"), "object");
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
    // Skips everything when the iterator is already released, which makes disposal idempotent.
    if (@object != null)
    {
        if (disposing)
        {
            var toDelete = @object;
            // The destructor call comes before delete frees the memory.
            Module1.ConduitSizeSettingIterator_Destruct(toDelete);
            Module1.delete(toDelete, 32ul);
        }
        else
        {
            // When not disposing, a live hospice receives the pointer for deferred deletion.
            // Without one, the iterator is destructed and deleted here only if a transaction is
            // rolling back, and otherwise is only unlinked.
            if (Module1.discardedObjectsHospice() != null)
            {
                var hospice = Module1.getHospice(Module1.discardedObjectsHospice());
                @object = m_pOwnedObject;
                Module1.DiscardedObjectsHospice_scheduleDelete_ConduitSizeSettingIterator(hospice, @object);
            }
            else
            {
                if (Module1.isRollingBackTransaction())
                {
                    @object = m_pOwnedObject;
                    var toDelete = @object;
                    if (toDelete != null)
                    {
                        Module1.ConduitSizeSettingIterator_Destruct(toDelete);
                        Module1.delete(toDelete, 32ul);
                    }
                }
            }
        }
        // Reached on every branch, so any later getValidObject call throws.
        m_pOwnedObject = null;
    }
}


protected unsafe  ConduitSizeSettingIterator* getValidObject()
{
    var @object = m_pOwnedObject;
    if (@object == null)
    {
        throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIConduitSizesElemProxy.cpp", 176, "Autodesk::Revit::Proxy::DB::Electrical::ConduitSizeSettingIteratorProxy::getValidObject"), "Cannot access disposed object of type ConduitSizeSettingIterator.");
    }
    return @object;
}


internal unsafe  ConduitSizeSettingIterator* getNativeObjectAsConduitSizeSettingIterator()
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
    // The native iterator is already freed by Dispose(true), so finalization is suppressed.
    System.GC.SuppressFinalize(this);
    System.GC.KeepAlive(this);
}
    }
}
