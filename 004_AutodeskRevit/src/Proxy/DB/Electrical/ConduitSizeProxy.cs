/*
 * Owns one native ConduitSize, either handed in as a non-null pointer or created natively from
 * nominal, inner and outer diameters, bend radius and the two usage flags. Internal code reads it
 * through getNativeObjectAsConduitSize, which throws InvalidObjectExceptionProxy once the object
 * is gone. Dispose() calls Dispose(true), whose ReleaseUnmanagedResources releases and deletes the
 * native size and clears the field, so the size is freed only once.
 */
using System;
using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace Autodesk.Revit.Proxy.DB.Electrical
{
    /// <summary>
    /// Member ConduitSizeProxy : wraps ConduitSize
    /// </summary>

    internal class ConduitSizeProxy : IDisposable
    {
/// <summary>
/// Null after release; getValidObject checks it on every access.
/// </summary>
protected unsafe ConduitSize*  m_pOwnedObject = null;
internal unsafe  ConduitSizeProxy(ConduitSize* @object)
{
    m_pOwnedObject = @object;
    // A null argument leaves the field null before the throw, so nothing is left to free.
    if (@object == null)
    {
        throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIConduitSizesProxy.cpp", 26, "Autodesk::Revit::Proxy::DB::Electrical::ConduitSizeProxy::ConduitSizeProxy"), "object");
    }
}


internal unsafe  ConduitSizeProxy(double nominalDiameter, double innerDiameter, double outerDiameter, double bendRadius, [MarshalAs(UnmanagedType.U1)] bool usedInSizeLists, [MarshalAs(UnmanagedType.U1)] bool usedInSizing)
{
    // The returned pointer is not null-checked here; a null result would first surface as
    // InvalidObjectExceptionProxy from getValidObject.
    m_pOwnedObject = Module1.ConduitSizeProxy_ctor_NominalDiameter_InnerDiameter_OuterDiameter_BendRadius_UsedInSizeLists_UsedInSizing(nominalDiameter, innerDiameter, outerDiameter, bendRadius, usedInSizeLists, usedInSizing);
    // Keeps this proxy reachable until the native pointer has been stored.
    System.GC.KeepAlive(this);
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
    if (@object != null)
    {
        if (disposing)
        {
            var toDelete = @object;
            // Release runs before Delete, in the same order as on the rollback path below.
            Module1.ConduitSize_Release(toDelete);
            Module1.ConduitSize_Delete(toDelete);
        }
        else
        {
            // Without disposing, the size goes to the hospice for later deletion if one exists. It
            // is freed here only while a transaction rolls back, and is otherwise just dropped
            // from this proxy.
            if (Module1.discardedObjectsHospice() != null)
            {
                var hospice = Module1.getHospice(Module1.discardedObjectsHospice());
                @object = m_pOwnedObject;
                Module1.DiscardedObjectsHospice_scheduleDelete_ConduitSize(hospice, @object);
            }
            else
            {
                if (Module1.isRollingBackTransaction())
                {
                    @object = m_pOwnedObject;
                    var toDelete = @object;
                    if (toDelete != null)
                    {
                        Module1.ConduitSize_Release(toDelete);
                        Module1.ConduitSize_Delete(toDelete);
                    }
                }
            }
        }
        m_pOwnedObject = null;
    }
}


protected unsafe  ConduitSize* getValidObject()
{
    var @object = m_pOwnedObject;
    if (@object == null)
    {
        throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIConduitSizesProxy.cpp", 201, "Autodesk::Revit::Proxy::DB::Electrical::ConduitSizeProxy::getValidObject"), "Cannot access disposed object of type ConduitSize.");
    }
    return @object;
}


internal unsafe  ConduitSize* getNativeObjectAsConduitSize()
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
