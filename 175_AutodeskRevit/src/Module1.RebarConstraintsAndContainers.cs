using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.DB.Structure;
using Autodesk.Revit.Proxy.Exceptions;


/// <summary>
/// A helper class to convert objects between managed proxies and native objects.
/// </summary>
internal partial class Module1
{
    
    /// <summary>
    /// Convertor the RebarHookTypeProxy to RebarHookType*.
    /// </summary>
    internal unsafe static void RebarHookTypeToNative(Autodesk.Revit.Proxy.DB.Structure.RebarHookTypeProxy managedObj, RebarHookType** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        // A null proxy is never dereferenced: the branches below return or throw before the
        // conversion line.
        if ((managedObj == null))
        {
            if ((convParam == null))
            {
                return;
            }
            else if ((convParam.Option == ManagedProxyToNativeOption.Ignore))
            {
                // Option Ignore turns a missing proxy into an explicit null slot, so native code
                // sees a null pointer rather than stale data.
                nativeObj[0] = null;
                return;
            }
            else
            {
                // Any other option means the argument is required; the exception carries
                // convParam.ArgName so the failing parameter is named.
                throw new ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Rebar\RebarDBAPI\inc\APIRebarHookTypeProxyTypeConverter.h", 76, "APIRebarHookTypeProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
            }
        }
        // convParam null means the caller gave no rules for a missing proxy, so the slot is left
        // exactly as it was, not even set to null.
        nativeObj[0] = (RebarHookType*)managedObj.getNativeObjectAsRebarHookType();
    }
    
    /// <summary>
    /// Convertor the RebarBendDataProxy to RebarBendData*.
    /// </summary>
    internal unsafe static void RebarBendDataToNative(Autodesk.Revit.Proxy.DB.Structure.RebarBendDataProxy managedObj, RebarBendData** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        // A null proxy returns or throws in the branches below and never reaches the conversion.
        if ((managedObj == null))
        {
            if ((convParam == null))
            {
                return;
            }
            else if ((convParam.Option == ManagedProxyToNativeOption.Ignore))
            {
                nativeObj[0] = null;
                return;
            }
            else
            {
                throw new ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Rebar\RebarDBAPI\inc\APIRebarBendDataProxyTypeConverter.h", 67, "APIRebarBendDataProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
            }
        }
        // Same null rules as RebarHookTypeToNative: no convParam leaves the slot untouched, Ignore
        // writes null, any other option throws.
        nativeObj[0] = (RebarBendData*)managedObj.getNativeObjectAsRebarBendData();
    }
    
    /// <summary>
    /// Convertor the ReferenceProxy to const Pick*.
    /// </summary>
    internal unsafe static void ReferenceToConstPick(Autodesk.Revit.Proxy.DB.ReferenceProxy managedObj, Pick** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        // Null handling follows the shared rule: no convParam returns with the slot untouched,
        // Ignore stores null, any other option throws.
        if ((managedObj == null))
        {
            if ((convParam == null))
            {
                return;
            }
            else if ((convParam.Option == ManagedProxyToNativeOption.Ignore))
            {
                nativeObj[0] = null;
                return;
            }
            else
            {
                throw new ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Foundation\GeomUtilAPI\inc\APIPickProxyTypeConverter.h", 72, "APIPickProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
            }
        }
        // Yields the const view of the Pick; ReferenceToPick below yields the mutable one from the
        // same proxy type.
        nativeObj[0] = (Pick*)managedObj.getNativeObjectAsConstPick();
    }
    
    /// <summary>
    /// Convertor the ReferenceProxy to Pick*.
    /// </summary>
    internal unsafe static void ReferenceToPick(Autodesk.Revit.Proxy.DB.ReferenceProxy managedObj, Pick** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        // Null handling follows the shared rule used by every ToNative converter here.
        if ((managedObj == null))
        {
            if ((convParam == null))
            {
                return;
            }
            else if ((convParam.Option == ManagedProxyToNativeOption.Ignore))
            {
                nativeObj[0] = null;
                return;
            }
            else
            {
                throw new ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Foundation\GeomUtilAPI\inc\APIPickProxyTypeConverter.h", 91, "APIPickProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
            }
        }
        // Mutable counterpart of ReferenceToConstPick; choose by whether native code may modify
        // the Pick.
        nativeObj[0] = (Pick*)managedObj.getNativeObjectAsPick();
    }
    
    /// <summary>
    /// Convertor the RebarBendingDetailTypeProxy to RebarBendingDetailType*.
    /// </summary>
    internal unsafe static void RebarBendingDetailTypeToNative(Autodesk.Revit.Proxy.DB.Structure.RebarBendingDetailTypeProxy managedObj, RebarBendingDetailType** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        // Same null rules: untouched slot without convParam, null with Ignore, exception
        // otherwise.
        if ((managedObj == null))
        {
            if ((convParam == null))
            {
                return;
            }
            else if ((convParam.Option == ManagedProxyToNativeOption.Ignore))
            {
                nativeObj[0] = null;
                return;
            }
            else
            {
                throw new ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Rebar\RebarDBAPI\inc\APIRebarBendingDetailTypeProxyTypeConverter.h", 76, "APIRebarBendingDetailTypeProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
            }
        }
        // Reached only with a non-null proxy; the null cases return or throw above.
        nativeObj[0] = managedObj.getNativeObjectAsRebarBendingDetailType();
    }
    
    /// <summary>
    /// Clears the handle stored in the native block.
    /// </summary>
    internal unsafe static NativeHandleApc* ZeroNativeHandle(NativeHandleApc* h)
    {
        *((long*)(h)) = 0;
        // The same pointer comes back so the call can be chained or used inline after the first 8
        // bytes are zeroed.
        return h;
    }
    
    /// <summary>
    /// Create the RebarBendingDetailTypeProxy for the native handle.
    /// </summary>
    /// <param name="pNativeObj">The RebarBendingDetailType* handle.</param>
    /// <param name="owned">Whether this proxy owns the unmanaged handle.</param>
    internal unsafe static object? RebarBendingDetailTypeProxy_RebarBendingDetailType_Creator(RebarBendingDetailType* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        // The owned flag is passed through unchanged; it decides whether the new proxy takes
        // responsibility for the native object.
        return new RebarBendingDetailTypeProxy(pNativeObj, owned);
    }
    
    /// <summary>
    /// Convertor the owned RebarConstrainedHandle* to RebarConstrainedHandleProxy.
    /// </summary>
    internal unsafe static void RebarConstrainedHandleFromNative(NativeBlock059* nativeObj, ref Autodesk.Revit.Proxy.DB.Structure.RebarConstrainedHandleProxy managedObj)
    {
        // The pointer must be read out of the block before the slot is zeroed below, or it would
        // be lost.
        RebarConstrainedHandle* pNativeObj = *((RebarConstrainedHandle**)(nativeObj));
        // An empty block yields a null proxy and the block is left as it is.
        if ((pNativeObj == null))
        {
            managedObj = null;
        }
        else
        {
            *((long*)(nativeObj)) = 0;
            // The slot was zeroed first, so the block no longer holds the pointer and the proxy,
            // created with owned set to true, is its only holder.
            managedObj = new Autodesk.Revit.Proxy.DB.Structure.RebarConstrainedHandleProxy(pNativeObj, true);
        }
    }
    
    /// <summary>
    /// Convertor the RebarConstrainedHandleProxy to RebarConstrainedHandle*.
    /// </summary>
    internal unsafe static void RebarConstrainedHandleToNative(Autodesk.Revit.Proxy.DB.Structure.RebarConstrainedHandleProxy managedObj, RebarConstrainedHandle** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        // Same null rules as the other ToNative converters.
        if ((managedObj == null))
        {
            if ((convParam == null))
            {
                return;
            }
            else if ((convParam.Option == ManagedProxyToNativeOption.Ignore))
            {
                nativeObj[0] = null;
                return;
            }
            else
            {
                throw new ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Rebar\RebarDBAPI\inc\APIRebarConstrainedHandleProxyTypeConverter.h", 67, "APIRebarConstrainedHandleProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
            }
        }
        // Reached only with a non-null proxy; null cases are handled by the branches above.
        nativeObj[0] = (RebarConstrainedHandle*)managedObj.getNativeObjectAsRebarConstrainedHandle();
    }
    
    /// <summary>
    /// Convertor the SurfaceProxy to Surface*.
    /// </summary>
    internal unsafe static void SurfaceToNative(Autodesk.Revit.Proxy.DB.SurfaceProxy managedObj, Surface** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        // Same null rules as the other ToNative converters.
        if ((managedObj == null))
        {
            if ((convParam == null))
            {
                return;
            }
            else if ((convParam.Option == ManagedProxyToNativeOption.Ignore))
            {
                nativeObj[0] = null;
                return;
            }
            else
            {
                throw new ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Foundation\GeomUtilAPI\inc\APISurfaceProxyTypeConverter.h", 70, "APISurfaceProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
            }
        }
        // Reached only with a non-null proxy.
        nativeObj[0] = (Surface*)managedObj.getNativeObjectAsSurface();
    }
    
    /// <summary>
    /// Convertor the GFace* to a read-only FaceProxy.
    /// </summary>
    internal unsafe static void FaceFromNative(GFace* nativeObj, ref Autodesk.Revit.Proxy.DB.FaceProxy managedObj)
    {
        // The proxy is built first; read-only is applied only afterwards and only if a proxy came
        // back.
        iyv(nativeObj, ref managedObj);
        // A null native face leaves managedObj null, and there is nothing to mark.
        if ((managedObj != null))
        {
            // Faces coming out through this path are always marked read-only, so callers cannot
            // change them through the proxy.
            managedObj.SetReadOnlyInternal(true);
        }
    }
    
    /// <summary>
    /// Convertor the FaceProxy to GFace*.
    /// </summary>
    internal unsafe static void FaceToNative(Autodesk.Revit.Proxy.DB.FaceProxy managedObj, GFace** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        // Same null rules as the other ToNative converters.
        if ((managedObj == null))
        {
            if ((convParam == null))
            {
                return;
            }
            else if ((convParam.Option == ManagedProxyToNativeOption.Ignore))
            {
                nativeObj[0] = null;
                return;
            }
            else
            {
                throw new ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Foundation\GeomUtilAPI\inc\APIGFaceProxyTypeConverter.h", 96, "APIGFaceProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
            }
        }
        // The const GFace view is taken even though the slot type is non-const, so this path hands
        // out the face without asking for a mutable one.
        nativeObj[0] = (GFace*)managedObj.getNativeObjectAsConstGFace();
    }
    
    /// <summary>
    /// Convertor the owned RebarConstraint* to RebarConstraintProxy.
    /// </summary>
    internal unsafe static void RebarConstraintFromNative(NativeBlock060* nativeObj, ref Autodesk.Revit.Proxy.DB.Structure.RebarConstraintProxy managedObj)
    {
        // Read the pointer before zeroing the slot below.
        RebarConstraint* pNativeObj = *((RebarConstraint**)(nativeObj));
        if ((pNativeObj == null))
        {
            // An empty block yields a null proxy and the block is not touched.
            managedObj = null;
        }
        else
        {
            *((long*)(nativeObj)) = 0;
            // The slot is zeroed before this, so the block gives up the pointer and the new proxy
            // is its only holder; this constructor takes no owned flag.
            managedObj = new Autodesk.Revit.Proxy.DB.Structure.RebarConstraintProxy(pNativeObj);
        }
    }
    
    /// <summary>
    /// Convertor the RebarConstraintProxy to RebarConstraint*.
    /// </summary>
    internal unsafe static void RebarConstraintToNative(Autodesk.Revit.Proxy.DB.Structure.RebarConstraintProxy managedObj, RebarConstraint** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        // Same null rules as the other ToNative converters.
        if ((managedObj == null))
        {
            if ((convParam == null))
            {
                return;
            }
            else if ((convParam.Option == ManagedProxyToNativeOption.Ignore))
            {
                nativeObj[0] = null;
                return;
            }
            else
            {
                throw new ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Rebar\RebarDBAPI\inc\APIRebarConstraintProxyTypeConverter.h", 80, "APIRebarConstraintProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
            }
        }
        // Reached only with a non-null proxy.
        nativeObj[0] = (RebarConstraint*)managedObj.getNativeObjectAsRebarConstraint();
    }
    
    /// <summary>
    /// Destroys the RebarConstraint and frees its memory when requested.
    /// </summary>
    internal unsafe static void* DestroyRebarConstraint(RebarConstraint* h, uint deleteFlags)
    {
        // Teardown always runs first, whatever the flags are; memory is released only afterwards.
        nuq(h);
        // Bit 1 of deleteFlags asks for the memory to be freed as well; without it the object is torn down
        // but its storage is kept.
        if (((deleteFlags & 1) 
                    != 0))
        {
            delete(h, ((ulong)(40L)));
        }
        // The original pointer is returned even when its memory was just freed, so callers must
        // not dereference it in that case.
        return h;
    }
    
    /// <summary>
    /// Clears the handle stored in the native block.
    /// </summary>
    internal unsafe static NativeHandleApk* ZeroNativeHandleApk(NativeHandleApk* h)
    {
        *((long*)(h)) = 0;
        return h;
    }
    
    /// <summary>
    /// Destroys the RebarConstraintsManager and frees its memory when requested.
    /// </summary>
    internal unsafe static void* DestroyRebarConstraintsManager(RebarConstraintsManager* h, uint deleteFlags)
    {
        // Teardown always runs before any freeing.
        nsu(h);
        // Bit 1 of deleteFlags decides whether the storage is released after teardown.
        if (((deleteFlags & 1) 
                    != 0))
        {
            delete(h, ((ulong)(48L)));
        }
        // The returned pointer may refer to freed memory when bit 1 was set.
        return h;
    }
    
    /// <summary>
    /// Clears the handle stored in the native block.
    /// </summary>
    internal unsafe static NativeHandleApo* ZeroNativeHandleApo(NativeHandleApo* h)
    {
        *((long*)(h)) = 0;
        return h;
    }
    
    /// <summary>
    /// Clears the handle stored in the native block.
    /// </summary>
    internal unsafe static NativeBlock050* ZeroNativeHandleAnj(NativeBlock050* h)
    {
        *((long*)(h)) = 0;
        return h;
    }
    
    /// <summary>
    /// Clears the handle stored in the native block.
    /// </summary>
    internal unsafe static NativeHandleApp* ZeroNativeHandleApp(NativeHandleApp* h)
    {
        *((long*)(h)) = 0;
        return h;
    }
    
    /// <summary>
    /// Clears the handle stored in the native block.
    /// </summary>
    internal unsafe static NativeHandleApq* ZeroNativeHandleApq(NativeHandleApq* h)
    {
        *((long*)(h)) = 0;
        return h;
    }
    
    /// <summary>
    /// Convertor the owned RebarConstraintsManager* to RebarConstraintsManagerProxy.
    /// </summary>
    internal unsafe static void RebarConstraintsManagerFromNative(NativeBlock061* nativeObj, ref Autodesk.Revit.Proxy.DB.Structure.RebarConstraintsManagerProxy managedObj)
    {
        // Read the pointer before the slot is cleared.
        RebarConstraintsManager* pNativeObj = *((RebarConstraintsManager**)(nativeObj));
        if ((pNativeObj == null))
        {
            // An empty block gives a null proxy and nothing is cleared.
            managedObj = null;
        }
        else
        {
            *((long*)(nativeObj)) = 0;
            // The slot is cleared just before this line and owned is true, so the proxy becomes
            // the only holder of the manager.
            managedObj = new Autodesk.Revit.Proxy.DB.Structure.RebarConstraintsManagerProxy(pNativeObj, true);
            return;
        }
    }
    
    /// <summary>
    /// Convertor the RebarProxy to Rebar*.
    /// </summary>
    internal unsafe static void RebarToNative(Autodesk.Revit.Proxy.DB.Structure.RebarProxy managedObj, Rebar** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        // Same null rules as the other ToNative converters.
        if ((managedObj == null))
        {
            if ((convParam == null))
            {
                return;
            }
            else if ((convParam.Option == ManagedProxyToNativeOption.Ignore))
            {
                nativeObj[0] = null;
                return;
            }
            else
            {
                throw new ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Rebar\RebarDBAPI\inc\APIRebarProxyTypeConverter.h", 76, "APIRebarProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
            }
        }
        // Reached only with a non-null proxy.
        nativeObj[0] = managedObj.getNativeObjectAsRebar();
    }
    
    /// <summary>
    /// Convertor the RebarShapeProxy to RebarShape*.
    /// </summary>
    internal unsafe static void RebarShapeToNative(Autodesk.Revit.Proxy.DB.Structure.RebarShapeProxy managedObj, RebarShape** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        // Same null rules as the other ToNative converters.
        if ((managedObj == null))
        {
            if ((convParam == null))
            {
                return;
            }
            else if ((convParam.Option == ManagedProxyToNativeOption.Ignore))
            {
                nativeObj[0] = null;
                return;
            }
            else
            {
                throw new ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Rebar\RebarDBAPI\inc\APIRebarShapeProxyTypeConverter.h", 76, "APIRebarShapeProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
            }
        }
        // Reached only with a non-null proxy.
        nativeObj[0] = managedObj.getNativeObjectAsRebarShape();
    }
    
    /// <summary>
    /// Destroys the RebarContainerItem and frees its memory when requested.
    /// </summary>
    internal unsafe static void* DestroyRebarContainerItem(RebarContainerItem* h, uint deleteFlags)
    {
        // Teardown always happens before either release path below.
        nsc(h);
        // Bit 1 of deleteFlags requests freeing; with it clear, the object is only torn down.
        if (((deleteFlags & 1) 
                    != 0))
        {
            // When freeing, bit 4 picks the release routine: clear uses miy, set uses delete with
            // an explicit size.
            if (((deleteFlags & 4) 
                        == 0))
            {
                miy(h);
            }
            else
            {
                delete(h, ((ulong)(456L)));
            }
        }
        // Returns the incoming pointer; after a free it must not be dereferenced.
        return h;
    }
    
    /// <summary>
    /// Convertor the RebarContainerItemProxy to RebarContainerItem*.
    /// </summary>
    internal unsafe static void RebarContainerItemToNative(Autodesk.Revit.Proxy.DB.Structure.RebarContainerItemProxy managedObj, RebarContainerItem** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        // Same null rules as the other ToNative converters.
        if ((managedObj == null))
        {
            if ((convParam == null))
            {
                return;
            }
            else if ((convParam.Option == ManagedProxyToNativeOption.Ignore))
            {
                nativeObj[0] = null;
                return;
            }
            else
            {
                throw new ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Rebar\RebarDBAPI\inc\APIRebarContainerItemProxyTypeConverter.h", 76, "APIRebarContainerItemProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
            }
        }
        // Reached only with a non-null proxy.
        nativeObj[0] = managedObj.getNativeObjectAsRebarContainerItem();
    }
    
    /// <summary>
    /// Create the RebarContainerItemProxy for the native handle.
    /// </summary>
    /// <param name="pNativeObj">The RebarContainerItem* handle.</param>
    /// <param name="owned">Whether this proxy owns the unmanaged handle.</param>
    internal unsafe static object? RebarContainerItemProxy_RebarContainerItem_Creator(RebarContainerItem* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        // The owned flag passes through unchanged to the proxy.
        return new RebarContainerItemProxy(pNativeObj, owned);
    }
    
    /// <summary>
    /// Destroys the RebarContainerParameterManager and frees its memory when requested.
    /// </summary>
    internal unsafe static void* DestroyRebarContainerParameterManager(RebarContainerParameterManager* h, uint deleteFlags)
    {
        // Teardown runs first, independent of the flags.
        npq(h);
        // Bit 1 of deleteFlags requests freeing the storage after teardown.
        if (((deleteFlags & 1) 
                    != 0))
        {
            // Bit 4 chooses the release routine: clear calls miz, set calls delete with an
            // explicit size.
            if (((deleteFlags & 4) 
                        == 0))
            {
                miz(h);
            }
            else
            {
                delete(h, ((ulong)(88L)));
            }
        }
        // Returns the incoming pointer even if it was freed.
        return h;
    }
    
    /// <summary>
    /// Create the RebarContainerParameterManagerProxy for the native handle.
    /// </summary>
    /// <param name="pNativeObj">The RebarContainerParameterManager* handle.</param>
    /// <param name="owned">Whether this proxy owns the unmanaged handle.</param>
    internal unsafe static object? RebarContainerParameterManagerProxy_RebarContainerParameterManager_Creator(RebarContainerParameterManager* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new RebarContainerParameterManagerProxy(pNativeObj, owned);
    }
    
    /// <summary>
    /// Create the RebarContainerProxy for the native handle.
    /// </summary>
    /// <param name="pNativeObj">The RebarContainer* handle.</param>
    /// <param name="owned">Whether this proxy owns the unmanaged handle.</param>
    internal unsafe static object? RebarContainerProxy_RebarContainer_Creator(RebarContainer* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new RebarContainerProxy(pNativeObj, owned);
    }
    
    /// <summary>
    /// Create the RebarContainerTypeProxy for the native handle.
    /// </summary>
    /// <param name="pNativeObj">The RebarContainerType* handle.</param>
    /// <param name="owned">Whether this proxy owns the unmanaged handle.</param>
    internal unsafe static object? RebarContainerTypeProxy_RebarContainerType_Creator(RebarContainerType* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new RebarContainerTypeProxy(pNativeObj, owned);
    }
    
    /// <summary>
    /// Convertor the ReinforcementDataProxy to ReinforcementData*.
    /// </summary>
    internal unsafe static void ReinforcementDataToNative(Autodesk.Revit.Proxy.DB.Structure.ReinforcementDataProxy managedObj, ReinforcementData** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        // Same null rules as the other ToNative converters.
        if ((managedObj == null))
        {
            if ((convParam == null))
            {
                return;
            }
            else if ((convParam.Option == ManagedProxyToNativeOption.Ignore))
            {
                nativeObj[0] = null;
                return;
            }
            else
            {
                throw new ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Rebar\RebarDBAPI\inc\APIReinforcementDataProxyTypeConverter.h", 76, "APIReinforcementDataProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
            }
        }
        // Reached only with a non-null proxy.
        nativeObj[0] = managedObj.getNativeObjectAsReinforcementData();
    }
    
    /// <summary>
    /// Create the RebarCouplerProxy for the native handle.
    /// </summary>
    /// <param name="pNativeObj">The RebarCoupler* handle.</param>
    /// <param name="owned">Whether this proxy owns the unmanaged handle.</param>
    internal unsafe static object? RebarCouplerProxy_RebarCoupler_Creator(RebarCoupler* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new RebarCouplerProxy(pNativeObj, owned);
    }
    
    /// <summary>
    /// Destroys the RebarCrankOverridableParameters and frees its memory when requested.
    /// </summary>
    internal unsafe static void* DestroyRebarCrankOverridableParameters(RebarCrankOverridableParameters* h, uint deleteFlags)
    {
        // Teardown always runs; freeing depends on bit 1 below.
        mjg(h);
        // Only with bit 1 of deleteFlags set is the storage released.
        if (((deleteFlags & 1) 
                    != 0))
        {
            delete(h, ((ulong)(80L)));
        }
        return h;
    }
    
    /// <summary>
    /// Destroys the RebarFreeFormAccessor and frees its memory when requested.
    /// </summary>
    internal unsafe static void* DestroyRebarFreeFormAccessor(RebarFreeFormAccessor* h, uint deleteFlags)
    {
        // Teardown always runs; freeing depends on bit 1 below.
        mjh(h);
        // Only with bit 1 of deleteFlags set is the storage released.
        if (((deleteFlags & 1) 
                    != 0))
        {
            delete(h, ((ulong)(24L)));
        }
        return h;
    }
    
    /// <summary>
    /// Clears the handle stored in the native block.
    /// </summary>
    internal unsafe static NativeHandleAqe* ZeroNativeHandleAqe(NativeHandleAqe* h)
    {
        *((long*)(h)) = 0;
        return h;
    }
    
    /// <summary>
    /// Convertor the RebarFreeFormAccessor* to RebarFreeFormAccessorProxy.
    /// </summary>
    internal unsafe static void RebarFreeFormAccessorFromNative(RebarFreeFormAccessor* nativeObj, ref Autodesk.Revit.Proxy.DB.Structure.RebarFreeFormAccessorProxy managedObj)
    {
        // A null accessor maps to a null proxy.
        if ((nativeObj == null))
        {
            managedObj = null;
        }
        else
        {
            RebarFreeFormAccessor* pNativeObj = nativeObj;
            // The owned flag is false: the proxy only borrows the accessor and the native side
            // keeps responsibility for it.
            managedObj = new Autodesk.Revit.Proxy.DB.Structure.RebarFreeFormAccessorProxy(pNativeObj, false);
            return;
        }
    }
    
    /// <summary>
    /// Convertor the owned RebarFreeFormCreationResult* to RebarFreeFormCreationResultProxy.
    /// </summary>
    internal unsafe static void RebarFreeFormCreationResultFromNative(NativeBlock073* nativeObj, ref Autodesk.Revit.Proxy.DB.Structure.RebarFreeFormCreationResultProxy managedObj)
    {
        // Read the pointer before the slot is cleared.
        RebarFreeFormCreationResult* pNativeObj = *((RebarFreeFormCreationResult**)(nativeObj));
        if ((pNativeObj == null))
        {
            managedObj = null;
        }
        else
        {
            *((long*)(nativeObj)) = 0;
            // The slot was cleared first, so the block gives up the result and the proxy becomes
            // its only holder.
            managedObj = new Autodesk.Revit.Proxy.DB.Structure.RebarFreeFormCreationResultProxy(pNativeObj);
            return;
        }
    }
    
    /// <summary>
    /// Create the RebarHookTypeProxy for the native handle.
    /// </summary>
    /// <param name="pNativeObj">The RebarHookType* handle.</param>
    /// <param name="owned">Whether this proxy owns the unmanaged handle.</param>
    internal unsafe static object? RebarHookTypeProxy_RebarHookType_Creator(RebarHookType* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new RebarHookTypeProxy(pNativeObj, owned);
    }
    
    /// <summary>
    /// Destroys the RebarHostData and frees its memory when requested.
    /// </summary>
    internal unsafe static void* DestroyRebarHostData(RebarHostData* h, uint deleteFlags)
    {
        // Teardown always runs before any release.
        nkm(h);
        // Bit 1 of deleteFlags requests freeing the storage.
        if (((deleteFlags & 1) 
                    != 0))
        {
            // Bit 4 picks the release routine: clear calls mji, set calls delete with an explicit
            // size.
            if (((deleteFlags & 4) 
                        == 0))
            {
                mji(h);
            }
            else
            {
                delete(h, ((ulong)(64L)));
            }
        }
        // Returns the incoming pointer even if it was freed.
        return h;
    }
    
    /// <summary>
    /// Create the RebarHostDataProxy for the native handle.
    /// </summary>
    /// <param name="pNativeObj">The RebarHostData* handle.</param>
    /// <param name="owned">Whether this proxy owns the unmanaged handle.</param>
    internal unsafe static object? RebarHostDataProxy_RebarHostData_Creator(RebarHostData* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new RebarHostDataProxy(pNativeObj, owned);
    }
    
    /// <summary>
    /// Create the RebarInSystemProxy for the native handle.
    /// </summary>
    /// <param name="pNativeObj">The RebarInSystem* handle.</param>
    /// <param name="owned">Whether this proxy owns the unmanaged handle.</param>
    internal unsafe static object? RebarInSystemProxy_RebarInSystem_Creator(RebarInSystem* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new RebarInSystemProxy(pNativeObj, owned);
    }
    
    /// <summary>
    /// Clears the handle stored in the native block.
    /// </summary>
    internal unsafe static NativeHandleAqp* ZeroNativeHandleAqp(NativeHandleAqp* h)
    {
        *((long*)(h)) = 0;
        return h;
    }
    
    /// <summary>
    /// Convertor the RebarShapeDrivenAccessor* to RebarShapeDrivenAccessorProxy.
    /// </summary>
    internal unsafe static void RebarShapeDrivenAccessorFromNative(RebarShapeDrivenAccessor* nativeObj, ref Autodesk.Revit.Proxy.DB.Structure.RebarShapeDrivenAccessorProxy managedObj)
    {
        // A null accessor maps to a null proxy.
        if ((nativeObj == null))
        {
            managedObj = null;
        }
        else
        {
            RebarShapeDrivenAccessor* pNativeObj = nativeObj;
            // The owned flag is false: this proxy borrows the accessor and never takes
            // responsibility for it.
            managedObj = new Autodesk.Revit.Proxy.DB.Structure.RebarShapeDrivenAccessorProxy(pNativeObj, false);
            return;
        }
    }
    
    /// <summary>
    /// Convertor the owned SpliceInfo* to RebarSpliceProxy.
    /// </summary>
    internal unsafe static void RebarSpliceFromNative(NativeBlock134* nativeObj, ref Autodesk.Revit.Proxy.DB.Structure.RebarSpliceProxy managedObj)
    {
        // Read the pointer before the slot is cleared.
        SpliceInfo* pNativeObj = *((SpliceInfo**)(nativeObj));
        if ((pNativeObj == null))
        {
            managedObj = null;
        }
        else
        {
            *((long*)(nativeObj)) = 0;
            // The slot was cleared first, so the proxy becomes the only holder of the SpliceInfo.
            managedObj = new Autodesk.Revit.Proxy.DB.Structure.RebarSpliceProxy(pNativeObj);
            return;
        }
    }
    
    /// <summary>
    /// Convertor the RebarSpliceProxy to SpliceInfo*.
    /// </summary>
    internal unsafe static void SpliceInfoToNative(Autodesk.Revit.Proxy.DB.Structure.RebarSpliceProxy managedObj, SpliceInfo** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        // Same null rules as the other ToNative converters.
        if ((managedObj == null))
        {
            if ((convParam == null))
            {
                return;
            }
            else if ((convParam.Option == ManagedProxyToNativeOption.Ignore))
            {
                nativeObj[0] = null;
                return;
            }
            else
            {
                throw new ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Rebar\RebarDBAPI\inc\APISpliceInfoProxyTypeConverter.h", 80, "APISpliceInfoProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
            }
        }
        // Reached only with a non-null proxy.
        nativeObj[0] = (SpliceInfo*)managedObj.getNativeObjectAsSpliceInfo();
    }
    
    /// <summary>
    /// Create the RebarProxy for the native handle.
    /// </summary>
    /// <param name="pNativeObj">The Rebar* handle.</param>
    /// <param name="owned">Whether this proxy owns the unmanaged handle.</param>
    internal unsafe static object? RebarProxy_Rebar_Creator(Rebar* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new RebarProxy(pNativeObj, owned);
    }
    
    /// <summary>
    /// Create the RebarReinforcementDataProxy for the native handle.
    /// </summary>
    /// <param name="pNativeObj">The RebarReinforcementData* handle.</param>
    /// <param name="owned">Whether this proxy owns the unmanaged handle.</param>
    internal unsafe static object? RebarReinforcementDataProxy_RebarReinforcementData_Creator(RebarReinforcementData* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new RebarReinforcementDataProxy(pNativeObj, owned);
    }
    
    /// <summary>
    /// Create the RebarRoundingManagerProxy for the native handle.
    /// </summary>
    /// <param name="pNativeObj">The RebarRoundingManager* handle.</param>
    /// <param name="owned">Whether this proxy owns the unmanaged handle.</param>
    internal unsafe static object? RebarRoundingManagerProxy_RebarRoundingManager_Creator(RebarRoundingManager* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new RebarRoundingManagerProxy(pNativeObj, owned);
    }
    
    /// <summary>
    /// Create the RebarShapeConstraint180DegreeBendArcLengthProxy for the native handle.
    /// </summary>
    /// <param name="pNativeObj">The RebarShapeConstraint180DegreeBendArcLength* handle.</param>
    /// <param name="owned">Whether this proxy owns the unmanaged handle.</param>
    internal unsafe static object? RebarShapeConstraint180DegreeBendArcLengthProxy_RebarShapeConstraint180DegreeBendArcLength_Creator(RebarShapeConstraint180DegreeBendArcLength* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new RebarShapeConstraint180DegreeBendArcLengthProxy(pNativeObj, owned);
    }
    
    /// <summary>
    /// Create the RebarShapeConstraint180DegreeBendRadiusProxy for the native handle.
    /// </summary>
    /// <param name="pNativeObj">The RebarShapeConstraint180DegreeBendRadius* handle.</param>
    /// <param name="owned">Whether this proxy owns the unmanaged handle.</param>
    internal unsafe static object? RebarShapeConstraint180DegreeBendRadiusProxy_RebarShapeConstraint180DegreeBendRadius_Creator(RebarShapeConstraint180DegreeBendRadius* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new RebarShapeConstraint180DegreeBendRadiusProxy(pNativeObj, owned);
    }
    
    /// <summary>
    /// Create the RebarShapeConstraint180DegreeDefaultBendProxy for the native handle.
    /// </summary>
    /// <param name="pNativeObj">The RebarShapeConstraint180DegreeDefaultBend* handle.</param>
    /// <param name="owned">Whether this proxy owns the unmanaged handle.</param>
    internal unsafe static object? RebarShapeConstraint180DegreeDefaultBendProxy_RebarShapeConstraint180DegreeDefaultBend_Creator(RebarShapeConstraint180DegreeDefaultBend* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new RebarShapeConstraint180DegreeDefaultBendProxy(pNativeObj, owned);
    }
    
    /// <summary>
    /// Create the RebarShapeConstraintAngleFromFixedDirProxy for the native handle.
    /// </summary>
    /// <param name="pNativeObj">The RebarShapeConstraintAngleFromFixedDir* handle.</param>
    /// <param name="owned">Whether this proxy owns the unmanaged handle.</param>
    internal unsafe static object? RebarShapeConstraintAngleFromFixedDirProxy_RebarShapeConstraintAngleFromFixedDir_Creator(RebarShapeConstraintAngleFromFixedDir* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new RebarShapeConstraintAngleFromFixedDirProxy(pNativeObj, owned);
    }
    
    /// <summary>
    /// Create the RebarShapeConstraintArcLengthProxy for the native handle.
    /// </summary>
    /// <param name="pNativeObj">The RebarShapeConstraintArcLength* handle.</param>
    /// <param name="owned">Whether this proxy owns the unmanaged handle.</param>
    internal unsafe static object? RebarShapeConstraintArcLengthProxy_RebarShapeConstraintArcLength_Creator(RebarShapeConstraintArcLength* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new RebarShapeConstraintArcLengthProxy(pNativeObj, owned);
    }
    
    /// <summary>
    /// Create the RebarShapeConstraintChordLengthProxy for the native handle.
    /// </summary>
    /// <param name="pNativeObj">The RebarShapeConstraintChordLength* handle.</param>
    /// <param name="owned">Whether this proxy owns the unmanaged handle.</param>
    internal unsafe static object? RebarShapeConstraintChordLengthProxy_RebarShapeConstraintChordLength_Creator(RebarShapeConstraintChordLength* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new RebarShapeConstraintChordLengthProxy(pNativeObj, owned);
    }
    
    /// <summary>
    /// Create the RebarShapeConstraintCircumferenceProxy for the native handle.
    /// </summary>
    /// <param name="pNativeObj">The RebarShapeConstraintCircumference* handle.</param>
    /// <param name="owned">Whether this proxy owns the unmanaged handle.</param>
    internal unsafe static object? RebarShapeConstraintCircumferenceProxy_RebarShapeConstraintCircumference_Creator(RebarShapeConstraintCircumference* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new RebarShapeConstraintCircumferenceProxy(pNativeObj, owned);
    }
    
    /// <summary>
    /// Create the RebarShapeConstraintDiameterProxy for the native handle.
    /// </summary>
    /// <param name="pNativeObj">The RebarShapeConstraintDiameter* handle.</param>
    /// <param name="owned">Whether this proxy owns the unmanaged handle.</param>
    internal unsafe static object? RebarShapeConstraintDiameterProxy_RebarShapeConstraintDiameter_Creator(RebarShapeConstraintDiameter* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new RebarShapeConstraintDiameterProxy(pNativeObj, owned);
    }
    
    /// <summary>
    /// Create the RebarShapeConstraintSegmentLengthProxy for the native handle.
    /// </summary>
    /// <param name="pNativeObj">The RebarShapeConstraintEdgeLength* handle.</param>
    /// <param name="owned">Whether this proxy owns the unmanaged handle.</param>
    internal unsafe static object? RebarShapeConstraintSegmentLengthProxy_RebarShapeConstraintEdgeLength_Creator(RebarShapeConstraintEdgeLength* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        // The native type is the edge-length constraint, while the proxy is named for segment
        // length.
        return new RebarShapeConstraintSegmentLengthProxy(pNativeObj, owned);
    }
    
    /// <summary>
    /// Create the RebarShapeConstraintFixedSegmentDirProxy for the native handle.
    /// </summary>
    /// <param name="pNativeObj">The RebarShapeConstraintFixedEdgeDir* handle.</param>
    /// <param name="owned">Whether this proxy owns the unmanaged handle.</param>
    internal unsafe static object? RebarShapeConstraintFixedSegmentDirProxy_RebarShapeConstraintFixedEdgeDir_Creator(RebarShapeConstraintFixedEdgeDir* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        // The native type is the fixed-edge-direction constraint, while the proxy is named for
        // segment direction.
        return new RebarShapeConstraintFixedSegmentDirProxy(pNativeObj, owned);
    }
    
    /// <summary>
    /// Create the RebarShapeConstraintProjectedSegmentLengthProxy for the native handle.
    /// </summary>
    /// <param name="pNativeObj">The RebarShapeConstraintProjectedEdgeLength* handle.</param>
    /// <param name="owned">Whether this proxy owns the unmanaged handle.</param>
    internal unsafe static object? RebarShapeConstraintProjectedSegmentLengthProxy_RebarShapeConstraintProjectedEdgeLength_Creator(RebarShapeConstraintProjectedEdgeLength* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        // The native type is the projected-edge-length constraint, while the proxy is named for
        // projected segment length.
        return new RebarShapeConstraintProjectedSegmentLengthProxy(pNativeObj, owned);
    }
    
    /// <summary>
    /// Convertor the RebarShapeConstraintProxy to RebarShapeConstraint*.
    /// </summary>
    internal unsafe static void RebarShapeConstraintToNative(Autodesk.Revit.Proxy.DB.Structure.RebarShapeConstraintProxy managedObj, RebarShapeConstraint** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        // Same null rules as the other ToNative converters.
        if ((managedObj == null))
        {
            if ((convParam == null))
            {
                return;
            }
            else if ((convParam.Option == ManagedProxyToNativeOption.Ignore))
            {
                nativeObj[0] = null;
                return;
            }
            else
            {
                throw new ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Rebar\RebarDBAPI\inc\APIRebarShapeConstraintProxyTypeConverter.h", 76, "APIRebarShapeConstraintProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
            }
        }
        // Reached only with a non-null proxy.
        nativeObj[0] = (RebarShapeConstraint*)managedObj.getNativeObjectAsRebarShapeConstraint();
    }
    
    /// <summary>
    /// Create the RebarShapeConstraintProxy for the native handle.
    /// </summary>
    /// <param name="pNativeObj">The RebarShapeConstraint* handle.</param>
    /// <param name="owned">Whether this proxy owns the unmanaged handle.</param>
    internal unsafe static object? RebarShapeConstraintProxy_RebarShapeConstraint_Creator(RebarShapeConstraint* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new RebarShapeConstraintProxy(pNativeObj, owned);
    }
    
    /// <summary>
    /// Create the RebarShapeConstraintRadiusProxy for the native handle.
    /// </summary>
    /// <param name="pNativeObj">The RebarShapeConstraintRadius* handle.</param>
    /// <param name="owned">Whether this proxy owns the unmanaged handle.</param>
    internal unsafe static object? RebarShapeConstraintRadiusProxy_RebarShapeConstraintRadius_Creator(RebarShapeConstraintRadius* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new RebarShapeConstraintRadiusProxy(pNativeObj, owned);
    }
}
