/*
 * Owns one native FabricationAncillaryUsage pointer taken at construction, which must not be null.
 * Internal code retrieves it through getNativeObjectAsFabricationAncillaryUsage, which throws
 * InvalidObjectExceptionProxy once the pointer has been cleared. Dispose() runs Dispose(true), so
 * ReleaseUnmanagedResources destructs and deletes the usage object and nulls the field;
 * finalization is then suppressed.
 */
using System;
using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.DB.Electrical;

#pragma warning disable 1591

namespace Autodesk.Revit.Proxy.DB
{
    /// <summary>
    /// Member FabricationAncillaryUsageProxy : wraps FabricationAncillaryUsage
    /// </summary>

    internal class FabricationAncillaryUsageProxy : IDisposable
    {
/// <summary>
/// Null after release or a failed construction; every read goes through getValidObject.
/// </summary>
protected unsafe FabricationAncillaryUsage*  m_pOwnedObject = null;
internal unsafe  FabricationAncillaryUsageProxy(FabricationAncillaryUsage* @object)
{
    m_pOwnedObject = @object;
    // Assignment precedes the check, so for a null argument the field stays null when the
    // exception is thrown.
    if (@object == null)
    {
        throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIFabricationAncillaryUsageProxy.cpp", 27, "Autodesk::Revit::Proxy::DB::FabricationAncillaryUsageProxy::FabricationAncillaryUsageProxy"), "object");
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
    // The field is already null after an earlier release, so a repeated call is a no-op.
    if (@object != null)
    {
        if (disposing)
        {
            var toDelete = @object;
            // Destructs before delete returns the memory, in the same order as on the rollback
            // path.
            Module1.FabricationAncillaryUsage_Destruct(toDelete);
            Module1.delete(toDelete, 56ul);
        }
        else
        {
            // If not disposing, the object is handed to the hospice for deferred deletion when one
            // exists. It is destructed and deleted here only while a transaction rolls back, and
            // is otherwise merely dropped from this proxy.
            if (Module1.discardedObjectsHospice() != null)
            {
                var hospice = Module1.getHospice(Module1.discardedObjectsHospice());
                @object = m_pOwnedObject;
                Module1.DiscardedObjectsHospice_scheduleDelete_FabricationAncillaryUsage(hospice, @object);
            }
            else
            {
                if (Module1.isRollingBackTransaction())
                {
                    @object = m_pOwnedObject;
                    var toDelete = @object;
                    if (toDelete != null)
                    {
                        Module1.FabricationAncillaryUsage_Destruct(toDelete);
                        Module1.delete(toDelete, 56ul);
                    }
                }
            }
        }
        // Every branch ends here, so getValidObject throws afterwards.
        m_pOwnedObject = null;
    }
}


protected unsafe  FabricationAncillaryUsage* getValidObject()
{
    var @object = m_pOwnedObject;
    if (@object == null)
    {
        throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIFabricationAncillaryUsageProxy.cpp", 210, "Autodesk::Revit::Proxy::DB::FabricationAncillaryUsageProxy::getValidObject"), "Cannot access disposed object of type FabricationAncillaryUsage.");
    }
    return @object;
}


internal unsafe  FabricationAncillaryUsage* getNativeObjectAsFabricationAncillaryUsage()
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
