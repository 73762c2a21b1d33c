/*
 * Converts between native rebar-shape, splice, reinforcement and related objects and their managed
 * proxy wrappers, and manages the raw slots that hold such objects. Creator methods wrap a native
 * pointer with an ownership flag. ToManaged methods build proxies from pointers or from slots, and
 * ManagedToNative methods hand a proxy's native pointer back, with a null policy taken from
 * ManagedProxyToNativeParameter. Release and Dispose methods run a native destructor before any
 * memory is freed, and Take/Get/Set/Reset treat the first pointer-sized word of a slot as its
 * single stored pointer. The GCHandle helpers store managed object references in native slots as
 * IntPtr values.
 */
using Autodesk.Revit.Proxy;
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Passes the owned flag through unchanged, so both owning and non-owning constraint proxies
    /// can be created here, unlike the definition creators below that reject a non-owning request.
    /// </summary>
    internal static unsafe object RebarShapeConstraintSagittaLengthProxy_RebarShapeConstraintSagittaLength_Creator( RebarShapeConstraintSagittaLength* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new global::Autodesk.Revit.Proxy.DB.Structure.RebarShapeConstraintSagittaLengthProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Writes null into the slot's first pointer-sized word and returns the same slot pointer, so
    /// the call can be chained. Whatever the slot pointed to is neither destroyed nor freed here,
    /// so resetting a slot that still holds an object drops the only reference the slot had to it.
    /// </summary>
    internal static unsafe NativeHandleSlot* ResetNativeHandle( NativeHandleSlot* h)
    {
        *(void**)h = null;
        return h;
    }

    internal static unsafe object RebarShapeDefinitionByArcProxy_RebarShapeDefinitionByArc_Creator( RebarShapeDefinitionByArc* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        // A by-arc definition proxy may only be created as the owner of its native object. A
        // non-owning request throws InternalExceptionProxy instead of producing a proxy that
        // shares the pointer, so the construction below always receives owned = true.
        if (!owned)
        {
            throw new global::Autodesk.Revit.Proxy.Exceptions.InternalExceptionProxy(new global::Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Rebar\RebarDBAPI\gensrc\APIRebarShapeDefinitionByArcProxyTypeConverter.cpp", 13, "RebarShapeDefinitionByArcProxy_RebarShapeDefinitionByArc_Creator"), "owned should be true for the Creator of class RebarShapeDefinitionByArcProxy, the class is not referenceable.");
        }
        return new global::Autodesk.Revit.Proxy.DB.Structure.RebarShapeDefinitionByArcProxy(pNativeObj, owned);
    }

    /// <summary>
    /// A null native pointer yields a null proxy, so an absent native result maps straight to null
    /// on the managed side.
    /// </summary>
    internal static unsafe void ToManagedRebarShapeSegment( RebarShapeEdge* nativeObj, ref global::Autodesk.Revit.Proxy.DB.Structure.RebarShapeSegmentProxy managedObj)
    {
        if (nativeObj == null)
        {
            managedObj = null;
        }
        else
        {
            // The native edge pointer is wrapped as a segment proxy with owned = false. The proxy
            // refers to the edge without taking it over, and the edge's lifetime stays with
            // whoever produced the pointer.
            managedObj = new global::Autodesk.Revit.Proxy.DB.Structure.RebarShapeSegmentProxy(nativeObj, false);
        }
    }

    /// <summary>
    /// Same null-to-null rule as ToManagedRebarShapeSegment, applied to vertices.
    /// </summary>
    internal static unsafe void ToManagedRebarShapeVertex( RebarShapeVertex* nativeObj, ref global::Autodesk.Revit.Proxy.DB.Structure.RebarShapeVertexProxy managedObj)
    {
        if (nativeObj == null)
        {
            managedObj = null;
        }
        else
        {
            // Built with owned = false, so the vertex proxy never becomes responsible for the
            // native vertex.
            managedObj = new global::Autodesk.Revit.Proxy.DB.Structure.RebarShapeVertexProxy(nativeObj, false);
        }
    }

    internal static unsafe object RebarShapeDefinitionBySegmentsProxy_RebarShapeDefinitionBySegments_Creator( RebarShapeDefinitionBySegments* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        // Same owning-only rule as the by-arc creator. owned = false throws, so only owning
        // proxies of this type exist.
        if (!owned)
        {
            throw new global::Autodesk.Revit.Proxy.Exceptions.InternalExceptionProxy(new global::Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Rebar\RebarDBAPI\gensrc\APIRebarShapeDefinitionBySegmentsProxyTypeConverter.cpp", 13, "RebarShapeDefinitionBySegmentsProxy_RebarShapeDefinitionBySegments_Creator"), "owned should be true for the Creator of class RebarShapeDefinitionBySegmentsProxy, the class is not referenceable.");
        }
        return new global::Autodesk.Revit.Proxy.DB.Structure.RebarShapeDefinitionBySegmentsProxy(pNativeObj, owned);
    }

    // managedParam is DB.Structure.RebarShapeDefinitionProxy
    internal static unsafe void ManagedToNativeRebarShapeDefinition( global::Autodesk.Revit.Proxy.DB.Structure.RebarShapeDefinitionProxy managedObj, RebarShapeDefinition** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        // A null proxy has three outcomes. If convParam is null, the method returns without
        // writing, so *nativeObj keeps whatever the caller stored there. If convParam.Option is
        // NULL_UNMANAGED_OBJECT_POINTER, null is written. Any other option throws
        // ArgumentNullExceptionProxy carrying convParam.ArgName. A non-null proxy always writes
        // its native pointer.
        if (managedObj == null)
        {
            if (convParam is null)
            {
                return;
            }
            else if (convParam.Option == ManagedProxyToNativeOption.NULL_UNMANAGED_OBJECT_POINTER)
            {
                *(nativeObj) = null;
                return;
            }
            else
            {
                throw new global::Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new global::Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Rebar\RebarDBAPI\inc\APIRebarShapeDefinitionProxyTypeConverter.h", 70, "APIRebarShapeDefinitionProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
            }
        }
        
        *(nativeObj) = (RebarShapeDefinition*)managedObj.getNativeObjectAsRebarShapeDefinition();
    }

    /// <summary>
    /// The base shape-definition proxy is also owning-only. A non-owning request throws before any
    /// proxy is constructed.
    /// </summary>
    internal static unsafe object RebarShapeDefinitionProxy_RebarShapeDefinition_Creator( RebarShapeDefinition* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        if (!owned)
        {
            throw new global::Autodesk.Revit.Proxy.Exceptions.InternalExceptionProxy(new global::Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Rebar\RebarDBAPI\gensrc\APIRebarShapeDefinitionProxyTypeConverter.cpp", 13, "RebarShapeDefinitionProxy_RebarShapeDefinition_Creator"), "owned should be true for the Creator of class RebarShapeDefinitionProxy, the class is not referenceable.");
        }
        return new global::Autodesk.Revit.Proxy.DB.Structure.RebarShapeDefinitionProxy(pNativeObj, owned);
    }

    // managedParam is DB.Structure.RebarShapeMultiplanarDefinitionProxy
    internal static unsafe void ManagedToNativeRebarShapeMultiplanarDefinition( global::Autodesk.Revit.Proxy.DB.Structure.RebarShapeMultiplanarDefinitionProxy managedObj, RebarShapeMultiplanarDefinition** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        // Same three-way null policy as ManagedToNativeRebarShapeDefinition. Null with no
        // convParam leaves *nativeObj untouched, and only the NULL_UNMANAGED_OBJECT_POINTER option
        // writes null.
        if (managedObj == null)
        {
            if (convParam is null)
            {
                return;
            }
            else if (convParam.Option == ManagedProxyToNativeOption.NULL_UNMANAGED_OBJECT_POINTER)
            {
                *(nativeObj) = null;
                return;
            }
            else
            {
                throw new global::Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new global::Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Rebar\RebarDBAPI\inc\APIRebarShapeMultiplanarDefinitionProxyTypeConverter.h", 76, "APIRebarShapeMultiplanarDefinitionProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
            }
        }
        
        *(nativeObj) = (RebarShapeMultiplanarDefinition*)managedObj.getNativeObjectAsRebarShapeMultiplanarDefinition();
    }

    /// <summary>
    /// Runs the destructor, then frees the memory only when bit 1 of deleteFlags is set. With bit 1 clear
    /// the object is only destroyed in place, for storage the caller still owns. The pointer is
    /// returned either way.
    /// </summary>
    internal static unsafe void* ReleaseRebarShapeDrivenAccessor( RebarShapeDrivenAccessor* h, uint deleteFlags)
    {
        // The destructor runs before any freeing, so the object's members are torn down while its
        // memory is still valid. The returned pointer equals h even after delete, so a caller that
        // passed bit 1 must not dereference it.
        RebarShapeDrivenAccessor_RebarShapeDrivenAccessor_Destructor(h);
        
        // The flags are tested as an int against 1 only. For example, deleteFlags = 3 destroys and
        // frees, while deleteFlags = 2 only destroys.
        if (((int)(deleteFlags) & 1) != 0)
        {
            delete(h, 24);
        }
        
        return h;
    }

    /// <summary>
    /// Bit 1 of deleteFlags selects freeing the memory after the destructor. Bit 4 then picks the route:
    /// clear calls SafeDelete, set calls delete with a fixed size. For example, deleteFlags = 1 destroys
    /// and then calls SafeDelete; deleteFlags = 5 destroys and then calls delete; deleteFlags = 0 only destroys.
    /// </summary>
    internal static unsafe void* ReleaseRebarShapeEdge( RebarShapeEdge* h, uint deleteFlags)
    {
        RebarShapeEdge_RebarShapeEdge_Destructor(h);
        if (((int)(deleteFlags) & 1) != 0)
        {
            // This test is reached only when bit 1 is set. So deleteFlags = 4 on its own frees
            // nothing, because bit 4 only chooses the freeing route.
            if (((int)(deleteFlags) & 4) == 0)
            {
                SafeDeleteRebarShapeEdge(h);
            }
            else
            {
                delete(h, 48);
            }
        }
        return h;
    }

    /// <summary>
    /// Pass-through creator. Any owned value is accepted and handed to the listening-dimension
    /// proxy.
    /// </summary>
    internal static unsafe object RebarShapeListeningDimensionProxy_RebarShapeListeningDimension_Creator( RebarShapeListeningDimension* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new global::Autodesk.Revit.Proxy.DB.Structure.RebarShapeListeningDimensionProxy(pNativeObj, owned);
    }

    internal static unsafe void* ReleaseRebarShapeMultiplanarDefinition( RebarShapeMultiplanarDefinition* h, uint deleteFlags)
    {
        // Same flag scheme as ReleaseRebarShapeEdge. deleteFlags = 1 runs the destructor and then
        // SafeDeleteRebarShapeMultiplanarDefinition, deleteFlags = 5 runs the destructor and then
        // delete with size 56, and deleteFlags = 4 or 0 only destroys.
        RebarShapeMultiplanarDefinition_RebarShapeMultiplanarDefinition_Destructor(h);
        if (((int)(deleteFlags) & 1) != 0)
        {
            if (((int)(deleteFlags) & 4) == 0)
            {
                SafeDeleteRebarShapeMultiplanarDefinition(h);
            }
            else
            {
                delete(h, 56);
            }
        }
        return h;
    }

    /// <summary>
    /// Unlike the base and by-segments definition creators, this multiplanar creator accepts owned
    /// = false and passes the flag through.
    /// </summary>
    internal static unsafe object RebarShapeMultiplanarDefinitionProxy_RebarShapeMultiplanarDefinition_Creator( RebarShapeMultiplanarDefinition* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new global::Autodesk.Revit.Proxy.DB.Structure.RebarShapeMultiplanarDefinitionProxy(pNativeObj, owned);
    }

    /// <summary>
    /// The managed type is DocumentProxy, but the native pointer written is the
    /// ControlledConstDocAccess taken from getNativeObjectAsControlledConstDocAccess. Null handling
    /// follows the same convParam policy: return silently, write null, or throw.
    /// </summary>
    internal static unsafe void ManagedToNativeControlledConstDocAccess( global::Autodesk.Revit.Proxy.DB.DocumentProxy managedObj, ControlledConstDocAccess** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj is null)
        {
            if (convParam is null)
            {
                return;
            }
            else if (convParam.Option == ManagedProxyToNativeOption.NULL_UNMANAGED_OBJECT_POINTER)
            {
                *(nativeObj) = null;
                return;
            }
            else
            {
                throw new global::Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new global::Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Revit\RevitDBAPI\inc\APIControlledConstDocAccessProxyTypeConverter.h", 37, "APIControlledConstDocAccessProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
            }
        }

        *(nativeObj) = (ControlledConstDocAccess*)managedObj.getNativeObjectAsControlledConstDocAccess();
    }

    /// <summary>
    /// Pass-through creator for the shape proxy, with no restriction on owned.
    /// </summary>
    internal static unsafe object RebarShapeProxy_RebarShape_Creator( RebarShape* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new global::Autodesk.Revit.Proxy.DB.Structure.RebarShapeProxy(pNativeObj, owned);
    }

    internal static unsafe void* ReleaseRebarShapeVertex( RebarShapeVertex* h, uint deleteFlags)
    {
        // Example: deleteFlags = 5 destroys and then calls delete with size 32, deleteFlags = 1
        // destroys and then calls SafeDeleteRebarShapeVertex, and deleteFlags = 4 only destroys
        // because bit 1 is clear.
        RebarShapeVertex_RebarShapeVertex_Destructor(h);
        if (((int)(deleteFlags) & 1) != 0)
        {
            if (((int)(deleteFlags) & 4) == 0)
            {
                SafeDeleteRebarShapeVertex(h);
            }
            else
            {
                delete(h, 32);
            }
        }
        return h;
    }

    internal static unsafe void ToManagedRebarSpliceByRulesResult( NativeBlock117* nativeObj, ref global::Autodesk.Revit.Proxy.DB.Structure.RebarSpliceByRulesResultProxy managedObj)
    {
        // The slot's first word is read as the result pointer; the slot itself is not a result
        // object.
        RebarSpliceByRulesResult* n = *(RebarSpliceByRulesResult**)nativeObj;
        // An empty slot gives a null proxy and the slot is left untouched.
        if (n == null)
        {
            managedObj = null;
        }
        else
        {
            *(void**)nativeObj = null;
            // The slot was cleared just before this, so it no longer refers to the result. A later
            // TakeSpliceResult or DisposeSpliceResult on the same block finds null and cannot
            // touch the object the proxy now wraps. The proxy's constructor here takes no owned
            // flag.
            managedObj = new global::Autodesk.Revit.Proxy.DB.Structure.RebarSpliceByRulesResultProxy(n);
        }
    }

    internal static unsafe void* ReleaseRebarSpliceGeometry( RebarSpliceGeometry* h, uint deleteFlags)
    {
        // Splice geometry uses the two-route scheme. deleteFlags = 1 destroys and then calls
        // SafeDeleteRebarSpliceGeometry, deleteFlags = 5 destroys and then calls delete with size
        // 56, and deleteFlags = 0 only destroys.
        RebarSpliceGeometry_RebarSpliceGeometry_Destructor(h);
        if (((int)(deleteFlags) & 1) != 0)
        {
            if (((int)(deleteFlags) & 4) == 0)
            {
                SafeDeleteRebarSpliceGeometry(h);
            }
            else
            {
                delete(h, 56);
            }
        }
        return h;
    }

    internal static unsafe void* ReleaseRebarSpliceOptions( RebarSpliceOptions* h, uint deleteFlags)
    {
        // Same two-route scheme for splice options. With bit 1 set, bit 4 chooses between
        // SafeDeleteRebarSpliceOptions and delete with size 32.
        RebarSpliceOptions_RebarSpliceOptions_Destructor(h);
        if (((int)(deleteFlags) & 1) != 0)
        {
            if (((int)(deleteFlags) & 4) == 0)
            {
                SafeDeleteRebarSpliceOptions(h);
            }
            else
            {
                delete(h, 32);
            }
        }
        return h;
    }

    internal static unsafe void ManagedToNativeRebarSpliceRules( global::Autodesk.Revit.Proxy.DB.Structure.RebarSpliceRulesProxy managedObj, RebarSpliceRules** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        // Null splice rules follow the shared policy. Nothing is written when convParam is null,
        // and null is written only for NULL_UNMANAGED_OBJECT_POINTER.
        if (managedObj == null)
        {
            if (convParam is null)
            {
                return;
            }
            else if (convParam.Option == ManagedProxyToNativeOption.NULL_UNMANAGED_OBJECT_POINTER)
            {
                *(nativeObj) = null;
                return;
            }
            else
            {
                throw new global::Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new global::Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Rebar\RebarDBAPI\inc\APIRebarSpliceRulesProxyTypeConverter.h", 76, "APIRebarSpliceRulesProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
            }
        }

        *(nativeObj) = (RebarSpliceRules*)managedObj.getNativeObjectAsRebarSpliceRules();
    }

    internal static unsafe void* ReleaseRebarSpliceRules( RebarSpliceRules* h, uint deleteFlags)
    {
        // With bit 1 set and bit 4 clear, the object goes to SafeDeleteRebarSpliceRules, the same
        // call DisposeSpliceRules makes after its destructor. With bit 4 set it goes to delete
        // with size 48.
        RebarSpliceRules_RebarSpliceRules_Destructor(h);
        if (((int)(deleteFlags) & 1) != 0)
        {
            if (((int)(deleteFlags) & 4) == 0)
            {
                SafeDeleteRebarSpliceRules(h);
            }
            else
            {
                delete(h, 48);
            }
        }
        return h;
    }

    /// <summary>
    /// Pass-through creator for splice rules. Both owning and non-owning proxies are allowed.
    /// </summary>
    internal static unsafe object RebarSpliceRulesProxy_RebarSpliceRules_Creator( RebarSpliceRules* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new global::Autodesk.Revit.Proxy.DB.Structure.RebarSpliceRulesProxy(pNativeObj, owned);
    }

    internal static unsafe void ManagedToNativeTransaction( global::Autodesk.Revit.Proxy.DB.TransactionProxy managedObj, Transaction** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        // Same null policy for transactions. A non-null proxy supplies its native pointer through
        // getNativeObjectAsTransaction.
        if (managedObj is null)
        {
            if (convParam is null)
            {
                return;
            }
            else if (convParam.Option == ManagedProxyToNativeOption.NULL_UNMANAGED_OBJECT_POINTER)
            {
                *(nativeObj) = null;
                return;
            }
            else
            {
                throw new global::Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new global::Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Revit\RevitDBAPI\inc\APITransactionProxyTypeConverter.h", 76, "APITransactionProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
            }
        }

        *(nativeObj) = (Transaction*)managedObj.getNativeObjectAsTransaction();
    }

    /// <summary>
    /// Only bit 1 of deleteFlags matters here. When it is set, the destructor is followed by a sized
    /// delete; otherwise the object is only destroyed.
    /// </summary>
    internal static unsafe void* ReleaseRebarSpliceByRulesResult( RebarSpliceByRulesResult* h, uint deleteFlags)
    {
        // The destroy-then-delete-16 sequence here is the same one DisposeSpliceResult applies to
        // the pointer held in a NativeBlock117 slot.
        RebarSpliceByRulesResult_RebarSpliceByRulesResult_Destructor(h);
        if (((int)(deleteFlags) & 1) != 0)
        {
            delete(h, 16);
        }
        return h;
    }

    /// <summary>
    /// Clears a free-form slot the same way ResetNativeHandle does. The previous pointee is not
    /// released.
    /// </summary>
    internal static unsafe NativeFreeFormSlot* ResetFreeFormSlot( NativeFreeFormSlot* h)
    {
        *(void**)h = null;
        return h;
    }

    /// <summary>
    /// NativeBlock120 is the block read by TakeSpliceRules, GetSpliceRules and DisposeSpliceRules.
    /// After this reset, all three see null.
    /// </summary>
    internal static unsafe NativeBlock120* ResetSpliceRulesSlot( NativeBlock120* h)
    {
        *(void**)h = null;
        return h;
    }

    /// <summary>
    /// Clears a shape slot. Any object it pointed to is left alive.
    /// </summary>
    internal static unsafe NativeShapeSlot* ResetShapeSlot( NativeShapeSlot* h)
    {
        *(void**)h = null;
        return h;
    }

    /// <summary>
    /// NativeBlock118 is the block used by the splice-geometry Take/Get/Set/Dispose helpers. After
    /// this reset, GetSpliceGeometry returns null.
    /// </summary>
    internal static unsafe NativeBlock118* ResetSpliceGeometrySlot( NativeBlock118* h)
    {
        *(void**)h = null;
        return h;
    }

    /// <summary>
    /// Pass-through creator for the span-symbol proxy.
    /// </summary>
    internal static unsafe object RebarSystemSpanSymbolProxy_RebarSystemSpanSymbol_Creator( RebarSystemSpanSymbol* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new global::Autodesk.Revit.Proxy.DB.Structure.RebarSystemSpanSymbolProxy(pNativeObj, owned);
    }

    /// <summary>
    /// A null pointer maps to a null proxy.
    /// </summary>
    internal static unsafe void ToManagedRebarUpdateCurvesData( RebarUpdateCurvesData* nativeObj, ref global::Autodesk.Revit.Proxy.DB.Structure.RebarUpdateCurvesDataProxy managedObj)
    {
        if (nativeObj == null)
        {
            managedObj = null;
        }
        else
        {
            // Non-owning wrap: the native curve data stays owned by its producer.
            managedObj = new global::Autodesk.Revit.Proxy.DB.Structure.RebarUpdateCurvesDataProxy(nativeObj, false);
        }
    }

    /// <summary>
    /// Only bit 1 of deleteFlags matters: set means destroy and then delete, clear means destroy only.
    /// </summary>
    internal static unsafe void* ReleaseRebarHandlesData( RebarHandlesData* h, uint deleteFlags)
    {
        // Single-route release. deleteFlags = 1 destroys and then calls delete with size 40, while
        // deleteFlags = 4 only destroys because bit 4 is never tested here.
        RebarHandlesData_RebarHandlesData_Destructor(h);
        if (((int)(deleteFlags) & 1) != 0)
        {
            delete(h, 40);
        }
        return h;
    }

    /// <summary>
    /// Only bit 1 of deleteFlags matters: set means destroy and then delete, clear means destroy only.
    /// </summary>
    internal static unsafe void* ReleaseRebarHandleNameData( RebarHandleNameData* h, uint deleteFlags)
    {
        // Same single-bit rule as ReleaseRebarHandlesData, with the same size 40.
        RebarHandleNameData_RebarHandleNameData_Destructor(h);
        if (((int)(deleteFlags) & 1) != 0)
        {
            delete(h, 40);
        }
        return h;
    }

    /// <summary>
    /// Clears a handle-data slot without releasing what it held.
    /// </summary>
    internal static unsafe NativeHandleDataSlot* ResetHandleDataSlot( NativeHandleDataSlot* h)
    {
        *(void**)h = null;
        return h;
    }

    /// <summary>
    /// Clears a trim-data slot without releasing what it held.
    /// </summary>
    internal static unsafe NativeTrimDataSlot* ResetTrimDataSlot( NativeTrimDataSlot* h)
    {
        *(void**)h = null;
        return h;
    }

    /// <summary>
    /// NativeCurveLoopSlot is the slot read by TakeCurveLoop, GetCurveLoop and DisposeCurveLoop.
    /// After a reset, Dispose finds null and skips the destructor.
    /// </summary>
    internal static unsafe NativeCurveLoopSlot* ResetCurveLoopSlot( NativeCurveLoopSlot* h)
    {
        *(void**)h = null;
        return h;
    }

    /// <summary>
    /// Only bit 1 of deleteFlags matters: set means destroy and then delete, clear means destroy only.
    /// </summary>
    internal static unsafe void* ReleaseRebarTrimExtendData( RebarTrimExtendData* h, uint deleteFlags)
    {
        // deleteFlags = 1 destroys and then calls delete with size 96, while deleteFlags = 0
        // leaves the destroyed object in caller-owned storage.
        RebarTrimExtendData_RebarTrimExtendData_Destructor(h);
        if (((int)(deleteFlags) & 1) != 0)
        {
            delete(h, 96);
        }
        return h;
    }

    /// <summary>
    /// Only bit 1 of deleteFlags matters: set means destroy and then delete, clear means destroy only.
    /// </summary>
    internal static unsafe void* ReleaseRebarHandlePositionData( RebarHandlePositionData* h, uint deleteFlags)
    {
        // Same single-bit rule, with size 40.
        RebarHandlePositionData_RebarHandlePositionData_Destructor(h);
        if (((int)(deleteFlags) & 1) != 0)
        {
            delete(h, 40);
        }
        return h;
    }

    internal static unsafe void ToManagedAbbreviationTag( NativeBlock127* nativeObj, ref global::Autodesk.Revit.Proxy.DB.Structure.ReinforcementAbbreviationTagProxy managedObj)
    {
        // Reads the tag pointer stored in the slot's first word.
        ReinforcementAbbreviationTag* n = *(ReinforcementAbbreviationTag**)nativeObj;
        // An empty slot yields a null proxy, and the slot is not modified.
        if (n == null)
        {
            managedObj = null;
        }
        else
        {
            *(void**)nativeObj = null;
            // Unlike ToManagedRebarSpliceByRulesResult, the proxy is created with owned = true,
            // and the slot was cleared first. The one owning reference therefore moves from the
            // slot to the proxy, and a later TakeAbbreviationTag on this block returns null.
            managedObj = new global::Autodesk.Revit.Proxy.DB.Structure.ReinforcementAbbreviationTagProxy(n, true);
        }
    }

    /// <summary>
    /// Pass-through creator for reinforcement data.
    /// </summary>
    internal static unsafe object ReinforcementDataProxy_ReinforcementData_Creator( ReinforcementData* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new global::Autodesk.Revit.Proxy.DB.Structure.ReinforcementDataProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Same null policy for ForgeTypeId. A missing proxy with a NULL_UNMANAGED_OBJECT_POINTER
    /// option becomes a null native pointer.
    /// </summary>
    internal static unsafe void ManagedToNativeForgeTypeId( global::Autodesk.Revit.Proxy.DB.ForgeTypeIdProxy managedObj, ForgeTypeId** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj is null)
        {
            if (convParam is null)
            {
                return;
            }
            else if (convParam.Option == ManagedProxyToNativeOption.NULL_UNMANAGED_OBJECT_POINTER)
            {
                *(nativeObj) = null;
                return;
            }
            else
            {
                throw new global::Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new global::Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Foundation\UtilityAPI\inc\APIForgeTypeIdProxyTypeConverter.h", 67, "APIForgeTypeIdProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
            }
        }

        *(nativeObj) = (ForgeTypeId*)managedObj.getNativeObjectAsForgeTypeId();
    }

    /// <summary>
    /// Pass-through creator for the reinforcement rounding manager.
    /// </summary>
    internal static unsafe object ReinforcementRoundingManagerProxy_ReinforcementRoundingManager_Creator( ReinforcementRoundingManager* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new global::Autodesk.Revit.Proxy.DB.Structure.ReinforcementRoundingManagerProxy(pNativeObj, owned);
    }

    // managedParam is DB.Structure.ReinforcementSettingsProxy
    internal static unsafe void ManagedToNativeReinforcementSettings( global::Autodesk.Revit.Proxy.DB.Structure.ReinforcementSettingsProxy managedObj, ReinforcementSettings** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        // Same null policy for reinforcement settings. Any option other than
        // NULL_UNMANAGED_OBJECT_POINTER makes a null proxy throw.
        if (managedObj is null)
        {
            if (convParam is null)
            {
                return;
            }
            else if (convParam.Option == ManagedProxyToNativeOption.NULL_UNMANAGED_OBJECT_POINTER)
            {
                *(nativeObj) = null;
                return;
            }
            else
            {
                throw new global::Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new global::Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Rebar\RebarDBAPI\inc\APIReinforcementSettingsProxyTypeConverter.h", 76, "APIReinforcementSettingsProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
            }
        }
        
        *(nativeObj) = (ReinforcementSettings*)managedObj.getNativeObjectAsReinforcementSettings();
    }

    /// <summary>
    /// Only bit 1 of deleteFlags matters: set means destroy and then delete, clear means destroy only.
    /// </summary>
    internal static unsafe void* ReleaseReinforcementAbbreviationTag( ReinforcementAbbreviationTag* h, uint deleteFlags)
    {
        // Single-bit rule with size 32. This is the release counterpart to the owning proxy that
        // ToManagedAbbreviationTag creates.
        ReinforcementAbbreviationTag_ReinforcementAbbreviationTag_Destructor(h);
        if (((int)(deleteFlags) & 1) != 0)
        {
            delete(h, 32);
        }
        return h;
    }

    /// <summary>
    /// Pass-through creator for reinforcement settings.
    /// </summary>
    internal static unsafe object ReinforcementSettingsProxy_ReinforcementSettings_Creator( ReinforcementSettings* pNativeObj, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new global::Autodesk.Revit.Proxy.DB.Structure.ReinforcementSettingsProxy(pNativeObj, owned);
    }

    /// <summary>
    /// The managed UnitsProxy maps to a native AUnits pointer obtained from
    /// getNativeObjectAsAUnits. Null handling is the shared three-way policy.
    /// </summary>
    internal static unsafe void ManagedToNativeUnits( global::Autodesk.Revit.Proxy.DB.UnitsProxy managedObj, AUnits** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj is null)
        {
            if (convParam is null)
            {
                return;
            }
            else if (convParam.Option == ManagedProxyToNativeOption.NULL_UNMANAGED_OBJECT_POINTER)
            {
                *(nativeObj) = null;
                return;
            }
            else
            {
                throw new global::Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new global::Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy(@"F:\Ship\2026_px64\Source\Foundation\UtilityAPI\inc\APIAUnitsProxyTypeConverter.h", 70, "APIAUnitsProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
            }
        }

        *(nativeObj) = (AUnits*)managedObj.getNativeObjectAsAUnits();
    }

    internal static void CreateRebarInterfaceBridge()
    {
        // Invokes the static create on IRebarInterfaceBridgeCreator with no arguments and uses no
        // result.
        global::Autodesk.Revit.Proxy.DB.Structure.IRebarInterfaceBridgeCreator.create();
    }

    internal static unsafe IRebarInterfaceBridgeCreatorConstructor* CreateRebarInterfaceBridgeFrom( IRebarInterfaceBridgeCreatorConstructor* h)
    {
        // Makes the same create call as CreateRebarInterfaceBridge. h is neither read nor written,
        // and it is returned unchanged.
        global::Autodesk.Revit.Proxy.DB.Structure.IRebarInterfaceBridgeCreator.create();
        return h;
    }

    internal static unsafe void* ReleaseSpliceInfo( SpliceInfo* h, uint deleteFlags)
    {
        // Two-route release. deleteFlags = 1 destroys and then calls SafeDeleteSpliceInfo,
        // deleteFlags = 5 destroys and then calls delete with size 56, and deleteFlags = 0 only
        // destroys.
        SpliceInfo_SpliceInfo_Destructor(h);
        if (((int)(deleteFlags) & 1) != 0)
        {
            if (((int)(deleteFlags) & 4) == 0)
            {
                SafeDeleteSpliceInfo(h);
            }
            else
            {
                delete(h, 56);
            }
        }
        return h;
    }

    /// <summary>
    /// Take pattern: the pointer is read, the slot is cleared, and the pointer is returned, so
    /// responsibility for the tag moves to the caller. An empty slot returns null and stays null.
    /// </summary>
    internal static unsafe ReinforcementAbbreviationTag* TakeAbbreviationTag( NativeBlock127* h)
    {
        ReinforcementAbbreviationTag* n = *(ReinforcementAbbreviationTag**)h;
        *(void**)h = null;
        return n;
    }

    internal static unsafe ReinforcementAbbreviationTag* GetAbbreviationTag( NativeBlock127* h)
    {
        // Get pattern: returns the stored pointer but leaves it in the slot, so the slot still
        // holds it and the caller must not release it.
        return *(ReinforcementAbbreviationTag**)h;
    }

    /// <summary>
    /// Moves the splice rules out of the slot; afterwards DisposeSpliceRules on this block has
    /// nothing to destroy.
    /// </summary>
    internal static unsafe RebarSpliceRules* TakeSpliceRules( NativeBlock120* h)
    {
        RebarSpliceRules* n = *(RebarSpliceRules**)h;
        *(void**)h = null;
        return n;
    }

    internal static unsafe RebarSpliceRules* GetSpliceRules( NativeBlock120* h)
    {
        // Peeks at the splice rules without changing the slot.
        return *(RebarSpliceRules**)h;
    }

    internal static unsafe void DisposeSpliceRules( NativeBlock120* h)
    {
        RebarSpliceRules* n = *(RebarSpliceRules**)h;
        // Only a non-null pointer is destroyed and then freed through SafeDeleteRebarSpliceRules.
        // The slot is cleared in every case, so a second call finds null and only clears again.
        if (n != null)
        {
            RebarSpliceRules_RebarSpliceRules_Destructor(n);
            SafeDeleteRebarSpliceRules(n);
        }
        *(void**)h = null;
    }

    internal static unsafe RebarSpliceByRulesResult* TakeSpliceResult( NativeBlock117* h)
    {
        // Moves the splice result out of the slot and leaves it null.
        RebarSpliceByRulesResult* n = *(RebarSpliceByRulesResult**)h;
        *(void**)h = null;
        return n;
    }

    internal static unsafe void DisposeSpliceResult( NativeBlock117* h)
    {
        RebarSpliceByRulesResult* n = *(RebarSpliceByRulesResult**)h;
        // A non-null result is destroyed and then freed with size 16, matching
        // ReleaseRebarSpliceByRulesResult with bit 1 set. The slot is cleared even when it was
        // already empty.
        if (n != null)
        {
            RebarSpliceByRulesResult_RebarSpliceByRulesResult_Destructor(n);
            delete(n, 16);
        }
        *(void**)h = null;
    }

    internal static unsafe RebarShapeListeningDimension* TakeListeningDimension( NativeBlock111* h)
    {
        // Moves the listening dimension out of its slot.
        RebarShapeListeningDimension* n = *(RebarShapeListeningDimension**)h;
        *(void**)h = null;
        return n;
    }

    internal static unsafe RebarShapeListeningDimension* GetListeningDimension( NativeBlock111* h)
    {
        // Peeks at the listening dimension and leaves the slot holding it.
        return *(RebarShapeListeningDimension**)h;
    }

    internal static unsafe RebarShapeConstraint* TakeShapeConstraint( NativeBlock095* h)
    {
        // Moves the shape constraint out of its slot.
        RebarShapeConstraint* n = *(RebarShapeConstraint**)h;
        *(void**)h = null;
        return n;
    }

    internal static unsafe RebarShapeConstraint* GetShapeConstraint( NativeBlock095* h)
    {
        // Peeks at the shape constraint without clearing the slot.
        return *(RebarShapeConstraint**)h;
    }

    internal static unsafe RebarFreeFormCreationResult* TakeFreeFormResult( NativeBlock073* h)
    {
        // Moves the free-form creation result out of its slot.
        RebarFreeFormCreationResult* n = *(RebarFreeFormCreationResult**)h;
        *(void**)h = null;
        return n;
    }

    internal static unsafe void DisposeFreeFormResult( NativeBlock073* h)
    {
        // Unlike DisposeSpliceResult, no destructor runs here: the stored pointer goes straight to
        // delete with size 16, and the slot is cleared afterwards.
        delete(*(void**)h, 16);
        *(void**)h = null;
    }

    internal static unsafe RebarCrankOverridableParameters* TakeCrankParameters( NativeBlock068* h)
    {
        // Moves the crank parameters out of their slot.
        RebarCrankOverridableParameters* n = *(RebarCrankOverridableParameters**)h;
        *(void**)h = null;
        return n;
    }

    internal static unsafe void DisposeCrankParameters( NativeBlock068* h)
    {
        RebarCrankOverridableParameters* n = *(RebarCrankOverridableParameters**)h;
        // A non-null object is destroyed and then freed with size 80, and the slot ends null
        // either way.
        if (n != null)
        {
            RebarCrankOverridableParameters_RebarCrankOverridableParameters_Destructor(n);
            delete(n, 80);
        }
        *(void**)h = null;
    }

    /// <summary>
    /// Stores p over the slot's current pointer without destroying or freeing it. A previous object
    /// therefore has to be taken or disposed first if it is to be released.
    /// </summary>
    internal static unsafe NativeBlock068* SetCrankParameters( NativeBlock068* h, RebarCrankOverridableParameters* p)
    {
        *(RebarCrankOverridableParameters**)h = p;
        return h;
    }

    internal static unsafe ReinforcementData* TakeReinforcementData( NativeBlock128* h)
    {
        // Moves the reinforcement data out of its slot.
        ReinforcementData* n = *(ReinforcementData**)h;
        *(void**)h = null;
        return n;
    }

    internal static unsafe ReinforcementData* GetReinforcementData( NativeBlock128* h)
    {
        // Peeks at the reinforcement data without clearing the slot.
        return *(ReinforcementData**)h;
    }

    internal static unsafe RebarContainerCIter* TakeContainerIterator( NativeBlock063* h)
    {
        // Moves the container iterator out of its slot.
        RebarContainerCIter* n = *(RebarContainerCIter**)h;
        *(void**)h = null;
        return n;
    }

    internal static unsafe void DisposeContainerIterator( NativeBlock063* h)
    {
        // Frees the stored iterator with size 24 and runs no destructor, then clears the slot.
        delete(*(void**)h, 24);
        *(void**)h = null;
    }

    /// <summary>
    /// Clears a data slot, leaving any previous pointee alone.
    /// </summary>
    internal static unsafe NativeDataSlot* ResetDataSlot( NativeDataSlot* h)
    {
        *(void**)h = null;
        return h;
    }

    /// <summary>
    /// Clears a rounding slot, leaving any previous pointee alone.
    /// </summary>
    internal static unsafe NativeRoundingSlot* ResetRoundingSlot( NativeRoundingSlot* h)
    {
        *(void**)h = null;
        return h;
    }

    /// <summary>
    /// Clears a position slot, leaving any previous pointee alone.
    /// </summary>
    internal static unsafe NativePositionSlot* ResetPositionSlot( NativePositionSlot* h)
    {
        *(void**)h = null;
        return h;
    }

    /// <summary>
    /// Clears a map slot, leaving any previous pointee alone.
    /// </summary>
    internal static unsafe NativeMapSlot* ResetMapSlot( NativeMapSlot* h)
    {
        *(void**)h = null;
        return h;
    }

    internal static unsafe RebarConstraintsManager* TakeConstraintsManager( NativeBlock061* h)
    {
        // Moves the constraints manager out of its slot.
        RebarConstraintsManager* n = *(RebarConstraintsManager**)h;
        *(void**)h = null;
        return n;
    }

    internal static unsafe void DisposeConstraintsManager( NativeBlock061* h)
    {
        // A non-null manager is destroyed and then freed with size 48, and the slot is cleared
        // afterwards.
        RebarConstraintsManager* n = *(RebarConstraintsManager**)h;
        if (n != null)
        {
            RebarConstraintsManager_RebarConstraintsManager_Destructor(n);
            delete(n, 48);
        }
        *(void**)h = null;
    }

    internal static unsafe RebarConstraint* TakeConstraint( NativeBlock060* h)
    {
        // Moves the constraint out of its slot.
        RebarConstraint* n = *(RebarConstraint**)h;
        *(void**)h = null;
        return n;
    }

    internal static unsafe void DisposeConstraint( NativeBlock060* h)
    {
        // A non-null constraint is destroyed and then freed with size 40, and the slot is cleared
        // in every case.
        RebarConstraint* n = *(RebarConstraint**)h;
        if (n != null)
        {
            RebarConstraint_RebarConstraint_Destructor(n);
            delete(n, 40);
        }
        *(void**)h = null;
    }

    /// <summary>
    /// Overwrites the slot with p, and whatever constraint was stored before is not released here.
    /// </summary>
    internal static unsafe NativeBlock060* SetConstraint( NativeBlock060* h, RebarConstraint* p)
    {
        *(RebarConstraint**)h = p;
        return h;
    }

    internal static unsafe RebarRoundingManager* TakeRoundingManager( NativeBlock090* h)
    {
        // Moves the rounding manager out of its slot.
        RebarRoundingManager* n = *(RebarRoundingManager**)h;
        *(void**)h = null;
        return n;
    }

    internal static unsafe RebarRoundingManager* GetRoundingManager( NativeBlock090* h)
    {
        // Peeks at the rounding manager without clearing the slot.
        return *(RebarRoundingManager**)h;
    }

    internal static unsafe void DisposeRoundingManager( NativeBlock090* h)
    {
        // A non-null manager is destroyed and then freed with size 32, and the slot ends null.
        RebarRoundingManager* n = *(RebarRoundingManager**)h;
        if (n != null)
        {
            RebarRoundingManager_RebarRoundingManager_Destructor(n);
            delete(n, 32);
        }
        *(void**)h = null;
    }

    /// <summary>
    /// Clears a flag slot the same way ResetNativeHandle does.
    /// </summary>
    internal static unsafe NativeFlagSlot* ResetFlagSlot( NativeFlagSlot* h)
    {
        *(void**)h = null;
        return h;
    }

    /// <summary>
    /// Clears a string slot, with no release of its previous content.
    /// </summary>
    internal static unsafe NativeStringSlot* ResetStringSlot( NativeStringSlot* h)
    {
        *(void**)h = null;
        return h;
    }

    internal static unsafe NativeSetSlot* AssignNativeSet( NativeSetSlot* h, NativeSetSlot* other)
    {
        *(void**)h = null;
        // h is nulled first, so CopyNativeSet always starts from an empty destination slot.
        // Whatever h held before is not released here, and h is returned for chaining.
        CopyNativeSet(h, other);
        return h;
    }

    /// <summary>
    /// Clears a list slot without releasing its previous content.
    /// </summary>
    internal static unsafe NativeListSlot* ResetListSlot( NativeListSlot* h)
    {
        *(void**)h = null;
        return h;
    }

    /// <summary>
    /// Clears a buffer slot without releasing its previous content.
    /// </summary>
    internal static unsafe NativeBufferSlot* ResetBufferSlot( NativeBufferSlot* h)
    {
        *(void**)h = null;
        return h;
    }

    internal static unsafe void DisposeOwnedBuffer( NativeOwnedBuffer* h)
    {
        // Forwards entirely to DestroyOwnedBuffer and does not clear any slot word itself.
        DestroyOwnedBuffer(h);
    }

    internal static unsafe RebarSpliceOptions* TakeSpliceOptions( NativeBlock119* h)
    {
        // Moves the splice options out of their slot.
        RebarSpliceOptions* n = *(RebarSpliceOptions**)h;
        *(void**)h = null;
        return n;
    }

    internal static unsafe RebarSpliceOptions* GetSpliceOptions( NativeBlock119* h)
    {
        // Peeks at the splice options and leaves the slot holding them.
        return *(RebarSpliceOptions**)h;
    }

    internal static unsafe void DisposeSpliceOptions( NativeBlock119* h)
    {
        RebarSpliceOptions* n = *(RebarSpliceOptions**)h;
        // Destroys a non-null object and frees it through SafeDeleteRebarSpliceOptions, the same
        // route ReleaseRebarSpliceOptions takes for deleteFlags = 1. The slot is then cleared.
        if (n != null)
        {
            RebarSpliceOptions_RebarSpliceOptions_Destructor(n);
            SafeDeleteRebarSpliceOptions(n);
        }
        *(void**)h = null;
    }

    /// <summary>
    /// Overwrites the stored options pointer with p without releasing the old one.
    /// </summary>
    internal static unsafe NativeBlock119* SetSpliceOptions( NativeBlock119* h, RebarSpliceOptions* p)
    {
        *(RebarSpliceOptions**)h = p;
        return h;
    }

    internal static unsafe RebarSpliceGeometry* TakeSpliceGeometry( NativeBlock118* h)
    {
        // Moves the splice geometry out of its slot.
        RebarSpliceGeometry* n = *(RebarSpliceGeometry**)h;
        *(void**)h = null;
        return n;
    }

    internal static unsafe RebarSpliceGeometry* GetSpliceGeometry( NativeBlock118* h)
    {
        // Peeks at the splice geometry without changing the slot.
        return *(RebarSpliceGeometry**)h;
    }

    internal static unsafe void DisposeSpliceGeometry( NativeBlock118* h)
    {
        // Destroys a non-null object and then calls SafeDeleteRebarSpliceGeometry, matching
        // ReleaseRebarSpliceGeometry with deleteFlags = 1. The slot is cleared afterwards.
        RebarSpliceGeometry* n = *(RebarSpliceGeometry**)h;
        if (n != null)
        {
            RebarSpliceGeometry_RebarSpliceGeometry_Destructor(n);
            SafeDeleteRebarSpliceGeometry(n);
        }
        *(void**)h = null;
    }

    /// <summary>
    /// Stores p without releasing any geometry already held, so pair it with TakeSpliceGeometry or
    /// DisposeSpliceGeometry when replacing.
    /// </summary>
    internal static unsafe NativeBlock118* SetSpliceGeometry( NativeBlock118* h, RebarSpliceGeometry* p)
    {
        *(RebarSpliceGeometry**)h = p;
        return h;
    }

    internal static unsafe FabricRoundingManager* TakeFabricRounding( NativeFabricRoundingSlot* h)
    {
        // Moves the fabric rounding manager out of its slot.
        FabricRoundingManager* n = *(FabricRoundingManager**)h;
        *(void**)h = null;
        return n;
    }

    internal static unsafe FabricRoundingManager* GetFabricRounding( NativeFabricRoundingSlot* h)
    {
        // Peeks at the fabric rounding manager.
        return *(FabricRoundingManager**)h;
    }

    internal static unsafe void DisposeFabricRounding( NativeFabricRoundingSlot* h)
    {
        // Destroys a non-null manager and frees it with size 32, and the slot ends null either
        // way.
        FabricRoundingManager* n = *(FabricRoundingManager**)h;
        if (n != null)
        {
            FabricRoundingManager_FabricRoundingManager_Destructor(n);
            delete(n, 32);
        }
        *(void**)h = null;
    }

    internal static unsafe CurveLoop* TakeCurveLoop( NativeCurveLoopSlot* h)
    {
        // Moves the curve loop out of its slot.
        CurveLoop* n = *(CurveLoop**)h;
        *(void**)h = null;
        return n;
    }

    internal static unsafe CurveLoop* GetCurveLoop( NativeCurveLoopSlot* h)
    {
        // Peeks at the curve loop without clearing the slot.
        return *(CurveLoop**)h;
    }

    internal static unsafe void DisposeCurveLoop( NativeCurveLoopSlot* h)
    {
        // Destroys a non-null loop and then calls SafeDeleteCurveLoop. The slot is cleared even
        // when it was empty.
        CurveLoop* n = *(CurveLoop**)h;
        if (n != null)
        {
            CurveLoop_CurveLoop_Destructor(n);
            SafeDeleteCurveLoop(n);
        }
        *(void**)h = null;
    }

    /// <summary>
    /// The slot holds a GCHandle converted to IntPtr. GCHandle.FromIntPtr throws
    /// InvalidOperationException for IntPtr.Zero, so reading a slot after FreeObjectHandle has
    /// zeroed it throws rather than returning a target.
    /// </summary>
    [global::System.Security.SecuritySafeCritical()]
    internal static unsafe object GetObjectHandleTarget( NativeObjectHandleSlot* h)
    {
        GCHandle o = GCHandle.FromIntPtr(*(IntPtr*)h);
        return o.Target;
    }

    [global::System.Security.SecurityCritical()]
    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static unsafe void FreeObjectHandle( NativeObjectHandleSlot* h)
    {
        GCHandle o = GCHandle.FromIntPtr(*(IntPtr*)h);
        // Freeing releases the handle so the target can be collected. The slot is then zeroed so
        // the freed handle value cannot be reused through this slot.
        o.Free();
        *(IntPtr*)h = IntPtr.Zero;
    }

    internal static unsafe NativeObjectHandleSlot* CopyObjectHandle( NativeObjectHandleSlot* h, NativeObjectHandleSlot* r)
    {
        // Allocates a new, independent handle to the same target instead of copying r's IntPtr. h
        // and r then each own a handle and must each be freed separately. Any handle h held before
        // is overwritten without being freed.
        GCHandle p = GCHandle.FromIntPtr(*(IntPtr*)r);
        *(IntPtr*)h = GCHandle.ToIntPtr(GCHandle.Alloc(p.Target));
        return h;
    }

    /// <summary>
    /// GCHandle.Alloc with one argument makes a Normal handle, which keeps t reachable until
    /// FreeObjectHandle runs. A handle already stored in h is overwritten without being freed.
    /// </summary>
    internal static unsafe NativeObjectHandleSlot* AllocObjectHandle( NativeObjectHandleSlot* h, object t)
    {
        *(IntPtr*)h = GCHandle.ToIntPtr(GCHandle.Alloc(t));
        return h;
    }

    internal static unsafe RebarShapeTerminationsData* TakeTerminationsData( NativeBlock114* h)
    {
        // Moves the terminations data out of its slot.
        RebarShapeTerminationsData* n = *(RebarShapeTerminationsData**)h;
        *(void**)h = null;
        return n;
    }

    internal static unsafe void DisposeTerminationsData( NativeBlock114* h)
    {
        // Frees the stored pointer with size 64 and runs no destructor, then clears the slot.
        delete(*(void**)h, 64);
        *(void**)h = null;
    }

    /// <summary>
    /// Overwrites the slot with p, and any terminations data held before is not released.
    /// </summary>
    internal static unsafe NativeBlock114* SetTerminationsData( NativeBlock114* h, RebarShapeTerminationsData* p)
    {
        *(RebarShapeTerminationsData**)h = p;
        return h;
    }

    [global::System.Security.SecurityCritical()]
    [global::System.Diagnostics.DebuggerStepThrough()]
    internal static unsafe void FreeObjectHandleAlt( NativeObjectHandleSlotAlt* h)
    {
        // Same free-then-zero sequence as FreeObjectHandle, for the alternate slot type.
        GCHandle o = GCHandle.FromIntPtr(*(IntPtr*)h);
        o.Free();
        *(IntPtr*)h = IntPtr.Zero;
    }

    internal static unsafe NativeObjectHandleSlotAlt* CopyObjectHandleAlt( NativeObjectHandleSlotAlt* h, NativeObjectHandleSlotAlt* r)
    {
        // As in CopyObjectHandle, a fresh handle to r's target is allocated, so both slots must be
        // freed independently.
        GCHandle p = GCHandle.FromIntPtr(*(IntPtr*)r);
        *(IntPtr*)h = GCHandle.ToIntPtr(GCHandle.Alloc(p.Target));
        return h;
    }
}
