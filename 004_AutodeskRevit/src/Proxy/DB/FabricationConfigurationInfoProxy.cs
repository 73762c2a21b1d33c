/*
 * Gives internal code a native FabricationConfigurationInfo that the constructor's owned flag
 * decides to either own outright or only watch through a WeakFabricationConfigurationHandle.
 * getValidObject and IsValidObject prefer the owned pointer and ask the weak handle only when that
 * pointer is null. Dispose(true) releases and deletes an owned object, then disposes the handle in
 * a finally block.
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
    /// Member FabricationConfigurationInfoProxy : wraps FabricationConfigurationInfo
    /// </summary>

    internal class FabricationConfigurationInfoProxy : IDisposable
    {
        protected readonly Autodesk.Revit.WeakFabricationConfigurationHandle m_wpRefObject;
protected unsafe FabricationConfigurationInfo*  m_pOwnedObject = null;

    /// <summary>
    /// With <paramref name="owned"/> the proxy keeps the native object and releases it on dispose;
    /// otherwise it only holds a weak link to it.
    /// </summary>
    internal unsafe FabricationConfigurationInfoProxy(FabricationConfigurationInfo* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
        // Created for both choices, so Dispose(true) always has a handle to dispose; when owned is
        // true, the handle stays unlinked.
        m_wpRefObject = new Autodesk.Revit.WeakFabricationConfigurationHandle();
        // Exactly one of the two fields ends up referring to the object.
        if (owned)
        {
            m_pOwnedObject = @object;
        }
        else
        {
            m_wpRefObject.assign(@object);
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
    if (@object != null)
    {
        if (disposing)
        {
            var toDelete = @object;
            // Release comes before Delete, here and on the rollback path.
            Module1.FabricationConfigurationInfo_Release(toDelete);
            Module1.FabricationConfigurationInfo_Delete(toDelete);
        }
        else
        {
            // When not disposing, a present hospice takes the object for later deletion. Lacking
            // one, the object is freed here only during a transaction rollback and is otherwise
            // just unlinked.
            if (Module1.discardedObjectsHospice() != null)
            {
                var hospice = Module1.getHospice(Module1.discardedObjectsHospice());
                @object = m_pOwnedObject;
                Module1.DiscardedObjectsHospice_scheduleDelete_FabricationConfigurationInfo(hospice, @object);
            }
            else
            {
                if (Module1.isRollingBackTransaction())
                {
                    @object = m_pOwnedObject;
                    var toDelete = @object;
                    if (toDelete != null)
                    {
                        Module1.FabricationConfigurationInfo_Release(toDelete);
                        Module1.FabricationConfigurationInfo_Delete(toDelete);
                    }
                }
            }
        }
        // Cleared on every branch; from then on only the weak handle can supply a pointer.
        m_pOwnedObject = null;
    }
}


public unsafe   bool IsValidObject
{
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
        var isValid = default(bool);
        // An owned pointer is valid without asking native code. Otherwise validity needs a linked
        // weak pointer whose target still resolves, so an owned proxy turns invalid once released.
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




protected unsafe FabricationConfigurationInfo*  getValidObject()
{
    var validObject = default(FabricationConfigurationInfo*);
    var @object = m_pOwnedObject;
    if (@object != null)
    {
        validObject = @object;
    }
    else
    {
        validObject = m_wpRefObject.getValidPtr();
    }
    // Null here means the owned object is released and the weak link is empty or has lost its
    // target.
    if (validObject == null)
    {
        throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\BuildingSystems\\BuildingSystemsDBAPI\\gensrc\\APIFabricationConfigurationProxy.cpp", 475, "Autodesk::Revit::Proxy::DB::FabricationConfigurationInfoProxy::getValidObject"), "Cannot access disposed object of type FabricationConfigurationInfo.");
    }
    System.GC.KeepAlive(this);
    return validObject;
}


internal unsafe  FabricationConfigurationInfo* getNativeObjectAsFabricationConfigurationInfo()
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
    // In finally so the weak link is erased even if releasing the owned object throws; the
    // non-disposing branch leaves the handle as is.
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
