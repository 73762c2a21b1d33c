/*
 * Static helpers that move objects between managed proxy classes and native pointers, plus small
 * handle and lifetime routines. Each managed-to-native converter takes a proxy, a double pointer
 * to fill and a ManagedProxyToNativeParameter. A non-null proxy supplies its native pointer
 * through the proxy's getter, while a null proxy is handled according to convParam, which may
 * leave the slot alone, write null or raise ArgumentNullExceptionProxy. The native-to-managed
 * routines go the other way, wrapping a non-null native pointer in a new proxy and mapping null to
 * null, and the Creator methods wrap a native pointer together with a caller-supplied owned flag.
 * The remaining members zero a handle's first eight bytes, copy a single int, run destroy steps
 * that free memory depending on flag bits, or call a bridge creator's create method.
 */
using Autodesk.Revit.Proxy;
internal partial class Module1 {
    /// <summary>
    /// Reinterprets the start of the block as a long and passes those eight bytes to
    /// LeaveCriticalSection, so the block must hold that value in its first eight bytes.
    /// </summary>
    internal static unsafe void ReleaseCriticalBlock(DiscardedObjectsHospice.CriticalBlock* block) {
        LeaveCriticalSection(*(long*)block);
    }
    internal static unsafe void NoOpPointerRelease(void* pointer) {
    }
    /// <summary>
    /// A null proxy has three outcomes: with no convParam the method returns and *nativeObj keeps
    /// whatever it held; with Option NullAllowed it writes null; any other option throws. A
    /// non-null proxy always overwrites *nativeObj with the getter's pointer, whatever convParam
    /// says.
    /// </summary>
    internal static unsafe void ConvertBarTerminationsDataToNative(Autodesk.Revit.Proxy.DB.Structure.BarTerminationsDataProxy managedObj, BarTerminationsData** nativeObj, ManagedProxyToNativeParameter convParam) {
        if (managedObj == null) {
            // This is checked before Option is read, so a null convParam cannot cause a
            // NullReferenceException here; the caller must not rely on *nativeObj having been
            // written.
            if (convParam is null) {
                return;
            }
            if (convParam.Option == ManagedProxyToNativeOption.NullAllowed) {
                *nativeObj = null;
                return;
            }
            // Every Option other than NullAllowed reaches this line; the exception carries
            // convParam.ArgName and convParam's text, and identifies the converter through a
            // FunctionIdProxy.
            throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\inc\\APIBarTerminationsDataProxyTypeConverter.h", 80, "APIBarTerminationsDataProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
        }
        *nativeObj = managedObj.getNativeObjectAsBarTerminationsData();
    }
    /// <summary>
    /// Same null handling as the bar terminations converter. Example: a null managedObj with Option
    /// NullAllowed gives *nativeObj == null, while a null managedObj with a null convParam leaves
    /// *nativeObj untouched.
    /// </summary>
    internal static unsafe void ConvertBarTypeDiameterOptionsToNative(Autodesk.Revit.Proxy.DB.BarTypeDiameterOptionsProxy managedObj, BarTypeDiameterOptions** nativeObj, ManagedProxyToNativeParameter convParam) {
        if (managedObj == null) {
            if (convParam is null) {
                return;
            }
            if (convParam.Option == ManagedProxyToNativeOption.NullAllowed) {
                *nativeObj = null;
                return;
            }
            throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\inc\\APIBarTypeDiameterOptionsProxyTypeConverter.h", 67, "APIBarTypeDiameterOptionsProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
        }
        *nativeObj = managedObj.getNativeObjectAsBarTypeDiameterOptions();
    }
    /// <summary>
    /// Builds a new managed string from whatever olu returns for nativeObj and replaces the
    /// caller's reference; the previous string object is not modified.
    /// </summary>
    internal static unsafe void ConvertNativeStringToManaged(AString* nativeObj, ref string managedObj) {
        managedObj = new string(olu(nativeObj));
    }
    /// <summary>
    /// Copies only the first four bytes of source into target, so the options are handled as one
    /// int; e.g. a source starting with the int 3 leaves target starting with 3, and any bytes past
    /// the fourth are unchanged. Returns target so the call can be chained like an assignment.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ElementIterationOptions* CopyElementIterationOptions(ElementIterationOptions* target, ElementIterationOptions* source) {
        *(int*)target = *(int*)source;
        return target;
    }
    /// <summary>
    /// Uses the same three-way null handling; the getter's result is cast to DBViewSchedule* before
    /// it is stored.
    /// </summary>
    internal static unsafe void ConvertViewScheduleToNative(Autodesk.Revit.Proxy.DB.ViewScheduleProxy managedObj, DBViewSchedule** nativeObj, ManagedProxyToNativeParameter convParam) {
        if (managedObj is null) {
            if (convParam is null) {
                return;
            }
            if (convParam.Option == ManagedProxyToNativeOption.NullAllowed) {
                *nativeObj = null;
                return;
            }
            throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APIDBViewScheduleProxyTypeConverter.h", 76, "APIDBViewScheduleProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
        }
        *nativeObj = (DBViewSchedule*)managedObj.getNativeObjectAsDBViewSchedule();
    }
    /// <summary>
    /// Always calls oiu on properties first; then bit 0 of flags decides whether delete is also
    /// called with 168. With flags 0 only oiu runs and the memory stays allocated; with flags 1
    /// both run. The same pointer is returned either way, so after a freeing call it must not be
    /// dereferenced.
    /// </summary>
    internal static unsafe void* DestroyBendingDetailCustomFieldProperties(BendingDetailCustomFieldProperties* properties, uint flags) {
        oiu(properties);
        // Only bit 0 is tested; any other bits in flags have no effect here.
        if ((flags & 1) != 0) {
            delete(properties, 168ul);
        }
        return properties;
    }
    /// <summary>
    /// As in the other converters, a null color with a null convParam leaves the target as it is.
    /// Under NullAllowed the target color slot is left unchanged instead of being zeroed, because a
    /// packed uint color has no null value.
    /// </summary>
    internal static unsafe void ConvertColorToNative(Autodesk.Revit.Proxy.DB.ColorProxy managedObj, uint* nativeObj, ManagedProxyToNativeParameter convParam) {
        if (managedObj is null) {
            // Throws only when a convParam is supplied and its option forbids null; the pointer
            // converters make the same choice but write null under NullAllowed.
            if (!(convParam is null) && convParam.Option != ManagedProxyToNativeOption.NullAllowed) {
                throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Foundation\\UtilityAPI\\Source\\APIAColorProxyTypeConverter.h", 40, "APIAColorProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
            }
        }
        else {
            *nativeObj = managedObj.getAColor();
        }
    }
    /// <summary>
    /// A DimensionTypeProxy is converted to a native DimensionStyle pointer; the type names differ,
    /// but the null rules match the other converters.
    /// </summary>
    internal static unsafe void ConvertDimensionTypeToNative(Autodesk.Revit.Proxy.DB.DimensionTypeProxy managedObj, DimensionStyle** nativeObj, ManagedProxyToNativeParameter convParam) {
        if (managedObj is null) {
            if (convParam is null) {
                return;
            }
            if (convParam.Option == ManagedProxyToNativeOption.NullAllowed) {
                *nativeObj = null;
                return;
            }
            throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APIDimensionStyleProxyTypeConverter.h", 76, "APIDimensionStyleProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
        }
        *nativeObj = (DimensionStyle*)managedObj.getNativeObjectAsDimensionStyle();
    }
    /// <summary>
    /// This converter and the next take the same GeometryObjectProxy and differ only in the getter:
    /// getNativeObjectAsConstGNode here, getNativeObjectAsGNode there. Both results are cast to
    /// GNode* before being stored.
    /// </summary>
    internal static unsafe void ConvertGeometryObjectToConstGNode(Autodesk.Revit.Proxy.DB.GeometryObjectProxy managedObj, GNode** nativeObj, ManagedProxyToNativeParameter convParam) {
        if (managedObj == null) {
            if (convParam is null) {
                return;
            }
            if (convParam.Option == ManagedProxyToNativeOption.NullAllowed) {
                *nativeObj = null;
                return;
            }
            throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIGNodeProxyTypeConverter.h", 96, "APIGNodeProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
        }
        *nativeObj = (GNode*)managedObj.getNativeObjectAsConstGNode();
    }
    /// <summary>
    /// Null handling is identical to the const variant above; only the getter that supplies the
    /// pointer differs.
    /// </summary>
    internal static unsafe void ConvertGeometryObjectToGNode(Autodesk.Revit.Proxy.DB.GeometryObjectProxy managedObj, GNode** nativeObj, ManagedProxyToNativeParameter convParam) {
        if (managedObj == null) {
            if (convParam is null) {
                return;
            }
            if (convParam.Option == ManagedProxyToNativeOption.NullAllowed) {
                *nativeObj = null;
                return;
            }
            throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIGNodeProxyTypeConverter.h", 115, "APIGNodeProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
        }
        *nativeObj = (GNode*)managedObj.getNativeObjectAsGNode();
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe FriendOfDimInfoCollection* AssignFriendOfDimInfoCollection(FriendOfDimInfoCollection* target, FriendOfDimInfoCollection* source) {
        return target;
    }
    /// <summary>
    /// Null rules as in the other converters; the tag proxy's pointer is cast to IndependentTag*
    /// before it is stored.
    /// </summary>
    internal static unsafe void ConvertIndependentTagToNative(Autodesk.Revit.Proxy.DB.IndependentTagProxy managedObj, IndependentTag** nativeObj, ManagedProxyToNativeParameter convParam) {
        if (managedObj is null) {
            if (convParam is null) {
                return;
            }
            if (convParam.Option == ManagedProxyToNativeOption.NullAllowed) {
                *nativeObj = null;
                return;
            }
            throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APIIndependentTagProxyTypeConverter.h", 76, "APIIndependentTagProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
        }
        *nativeObj = (IndependentTag*)managedObj.getNativeObjectAsIndependentTag();
    }
    /// <summary>
    /// Zeroes the first eight bytes of the handle and returns it so the call can be chained; bytes
    /// past the eighth are not touched. ResetAmpHandle, ResetAokHandle, ResetAopHandle,
    /// ResetAosHandle, ResetAmfHandle, ResetAoyHandle, ResetAouHandle and ResetAozHandle repeat
    /// this pattern for their own types.
    /// </summary>
    internal static unsafe aoj* ResetAojHandle(aoj* handle) {
        *(long*)handle = 0;
        return handle;
    }
    /// <summary>
    /// Same eight-byte zeroing as ResetAojHandle, applied to an amp handle.
    /// </summary>
    internal static unsafe amp* ResetAmpHandle(amp* handle) {
        *(long*)handle = 0;
        return handle;
    }
    /// <summary>
    /// Same eight-byte zeroing, applied to an aok handle.
    /// </summary>
    internal static unsafe aok* ResetAokHandle(aok* handle) {
        *(long*)handle = 0;
        return handle;
    }
    /// <summary>
    /// No cast is applied to the getter result here, unlike the DimensionStyle and GNode
    /// converters, so getNativeObjectAsCoverType must already produce a CoverType*.
    /// </summary>
    internal static unsafe void ConvertRebarCoverTypeToNative(Autodesk.Revit.Proxy.DB.Structure.RebarCoverTypeProxy managedObj, CoverType** nativeObj, ManagedProxyToNativeParameter convParam) {
        if (managedObj is null) {
            if (convParam is null) {
                return;
            }
            if (convParam.Option == ManagedProxyToNativeOption.NullAllowed) {
                *nativeObj = null;
                return;
            }
            throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\inc\\APICoverTypeProxyTypeConverter.h", 76, "APICoverTypeProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
        }
        *nativeObj = managedObj.getNativeObjectAsCoverType();
    }
    /// <summary>
    /// Wraps the native pointer in a new proxy and forwards owned unchanged; MarshalAs U1 makes
    /// owned cross the native boundary as a single byte, where 0 is false and any other value true.
    /// A null pNativeObj is not checked here and goes straight to the constructor.
    /// </summary>
    internal static unsafe object RebarCoverTypeProxy_CoverType_Creator(CoverType* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned) {
        return new Autodesk.Revit.Proxy.DB.Structure.RebarCoverTypeProxy(pNativeObj, owned);
    }
    /// <summary>
    /// Same wrapping as the CoverType creator, returned as object so the caller receives the proxy
    /// without naming its type.
    /// </summary>
    internal static unsafe object EndTreatmentTypeProxy_EndTreatmentType_Creator(EndTreatmentType* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned) {
        return new Autodesk.Revit.Proxy.DB.Structure.EndTreatmentTypeProxy(pNativeObj, owned);
    }
    /// <summary>
    /// Null rules as in the other converters; the result of getNativeObjectAsCurveLoop is cast to
    /// CurveLoop* before it is stored.
    /// </summary>
    internal static unsafe void ConvertCurveLoopToNative(Autodesk.Revit.Proxy.DB.CurveLoopProxy managedObj, CurveLoop** nativeObj, ManagedProxyToNativeParameter convParam) {
        if (managedObj is null) {
            if (convParam is null) {
                return;
            }
            if (convParam.Option == ManagedProxyToNativeOption.NullAllowed) {
                *nativeObj = null;
                return;
            }
            throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APICurveLoopProxyTypeConverter.h", 76, "APICurveLoopProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
        }
        *nativeObj = (CurveLoop*)managedObj.getNativeObjectAsCurveLoop();
    }
    /// <summary>
    /// Same three-way null handling; a non-null area proxy stores its pointer without a cast.
    /// </summary>
    internal static unsafe void ConvertFabricAreaToNative(Autodesk.Revit.Proxy.DB.Structure.FabricAreaProxy managedObj, FabricArea** nativeObj, ManagedProxyToNativeParameter convParam) {
        if (managedObj is null) {
            if (convParam is null) {
                return;
            }
            if (convParam.Option == ManagedProxyToNativeOption.NullAllowed) {
                *nativeObj = null;
                return;
            }
            throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\inc\\APIFabricAreaProxyTypeConverter.h", 76, "APIFabricAreaProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
        }
        *nativeObj = managedObj.getNativeObjectAsFabricArea();
    }
    /// <summary>
    /// Same eight-byte zeroing, applied to an aop handle.
    /// </summary>
    internal static unsafe aop* ResetAopHandle(aop* handle) {
        *(long*)handle = 0;
        return handle;
    }
    /// <summary>
    /// Creator for FabricAreaProxy; like the creators after it, this passes pNativeObj and owned
    /// straight to the proxy constructor.
    /// </summary>
    internal static unsafe object FabricAreaProxy_FabricArea_Creator(FabricArea* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned) {
        return new Autodesk.Revit.Proxy.DB.Structure.FabricAreaProxy(pNativeObj, owned);
    }
    internal static unsafe object FabricAreaTypeProxy_FabricAreaType_Creator(FabricAreaType* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned) {
        return new Autodesk.Revit.Proxy.DB.Structure.FabricAreaTypeProxy(pNativeObj, owned);
    }
    internal static unsafe object FabricReinSpanSymbolProxy_FabricReinSpanSymbol_Creator(FabricReinSpanSymbol* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned) {
        return new Autodesk.Revit.Proxy.DB.Structure.FabricReinSpanSymbolProxy(pNativeObj, owned);
    }
    internal static unsafe object FabricRoundingManagerProxy_FabricRoundingManager_Creator(FabricRoundingManager* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned) {
        return new Autodesk.Revit.Proxy.DB.Structure.FabricRoundingManagerProxy(pNativeObj, owned);
    }
    internal static unsafe object FabricSheetProxy_FabricSheet_Creator(FabricSheet* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned) {
        return new Autodesk.Revit.Proxy.DB.Structure.FabricSheetProxy(pNativeObj, owned);
    }
    /// <summary>
    /// Same three-way null handling; a non-null wire item proxy stores its pointer without a cast.
    /// </summary>
    internal static unsafe void ConvertFabricWireItemToNative(Autodesk.Revit.Proxy.DB.Structure.FabricWireItemProxy managedObj, FabricWireItem** nativeObj, ManagedProxyToNativeParameter convParam) {
        if (managedObj == null) {
            if (convParam is null) {
                return;
            }
            if (convParam.Option == ManagedProxyToNativeOption.NullAllowed) {
                *nativeObj = null;
                return;
            }
            throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\inc\\APIFabricWireItemProxyTypeConverter.h", 76, "APIFabricWireItemProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
        }
        *nativeObj = managedObj.getNativeObjectAsFabricWireItem();
    }
    /// <summary>
    /// Same eight-byte zeroing, applied to an aos handle.
    /// </summary>
    internal static unsafe aos* ResetAosHandle(aos* handle) {
        *(long*)handle = 0;
        return handle;
    }
    internal static unsafe object FabricSheetTypeProxy_FabricSheetType_Creator(FabricSheetType* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned) {
        return new Autodesk.Revit.Proxy.DB.Structure.FabricSheetTypeProxy(pNativeObj, owned);
    }
    /// <summary>
    /// Always runs ocw first; then, when bit 0 of flags is set, bit 2 (value 4) picks how the
    /// memory goes: clear calls mhl, set calls delete with 64. Examples: flags 1 runs ocw then mhl;
    /// flags 5 runs ocw then delete; flags 0 or 4 run ocw only, since bit 2 is ignored without bit
    /// 0.
    /// </summary>
    internal static unsafe void* DestroyFabricWireItem(FabricWireItem* item, uint flags) {
        ocw(item);
        if ((flags & 1) != 0) {
            if ((flags & 4) == 0) {
                mhl(item);
            }
            else {
                delete(item, 64ul);
            }
        }
        return item;
    }
    internal static unsafe object FabricWireItemProxy_FabricWireItem_Creator(FabricWireItem* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned) {
        return new Autodesk.Revit.Proxy.DB.Structure.FabricWireItemProxy(pNativeObj, owned);
    }
    internal static unsafe object FabricWireTypeProxy_FabricWireType_Creator(FabricWireType* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned) {
        return new Autodesk.Revit.Proxy.DB.Structure.FabricWireTypeProxy(pNativeObj, owned);
    }
    /// <summary>
    /// Reads the RebarSpliceGeometry pointer stored in the first eight bytes of the block. A null
    /// slot gives a null proxy and leaves the block unchanged. Otherwise the slot is set to null
    /// before the proxy is built, so the block no longer refers to the geometry; calling this twice
    /// on one block yields a proxy the first time and null the second.
    /// </summary>
    internal static unsafe void ConvertNativeToRebarSpliceGeometry(NativeBlock118* nativeObj, ref Autodesk.Revit.Proxy.DB.Structure.RebarSpliceGeometryProxy managedObj) {
        unsafe {
            RebarSpliceGeometry* native = *(RebarSpliceGeometry**)nativeObj;
            if (native == null) {
                managedObj = null;
            } else {
                *(RebarSpliceGeometry**)nativeObj = null;
                // Unlike the other native-to-managed routines, this uses the one-argument
                // constructor and passes no second flag.
                managedObj = new Autodesk.Revit.Proxy.DB.Structure.RebarSpliceGeometryProxy(native);
            }
            return;
        }
    }
    /// <summary>
    /// Reverse direction of the method above: a non-null proxy yields its native pointer, and a
    /// null one follows the convParam rules without touching any native block.
    /// </summary>
    internal static unsafe void ConvertRebarSpliceGeometryToNative(Autodesk.Revit.Proxy.DB.Structure.RebarSpliceGeometryProxy managedObj, RebarSpliceGeometry** nativeObj, ManagedProxyToNativeParameter convParam) {
        if (managedObj == null) {
            if (convParam is null) {
                return;
            }
            if (convParam.Option == ManagedProxyToNativeOption.NullAllowed) {
                *nativeObj = null;
                return;
            }
            throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\inc\\APIRebarSpliceGeometryProxyTypeConverter.h", 80, "APIRebarSpliceGeometryProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
        }
        *nativeObj = managedObj.getNativeObjectAsRebarSpliceGeometry();
    }
    /// <summary>
    /// Same three-way null handling; the options proxy's pointer is stored without a cast.
    /// </summary>
    internal static unsafe void ConvertRebarSpliceOptionsToNative(Autodesk.Revit.Proxy.DB.Structure.RebarSpliceOptionsProxy managedObj, RebarSpliceOptions** nativeObj, ManagedProxyToNativeParameter convParam) {
        if (managedObj == null) {
            if (convParam is null) {
                return;
            }
            if (convParam.Option == ManagedProxyToNativeOption.NullAllowed) {
                *nativeObj = null;
                return;
            }
            throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\inc\\APIRebarSpliceOptionsProxyTypeConverter.h", 80, "APIRebarSpliceOptionsProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
        }
        *nativeObj = managedObj.getNativeObjectAsRebarSpliceOptions();
    }
    /// <summary>
    /// Reinterprets the handle as NativeOwnedBuffer* and passes it to jsn; nothing is returned, and
    /// the handle is not reset here.
    /// </summary>
    internal static unsafe void ReleaseAovHandle(std.aov* handle) {
        jsn((NativeOwnedBuffer*)handle);
    }
    /// <summary>
    /// Same eight-byte zeroing, applied to an amf handle.
    /// </summary>
    internal static unsafe amf* ResetAmfHandle(amf* handle) {
        *(long*)handle = 0;
        return handle;
    }
    internal static void CreateRebarSpliceServerBridge() {
        Autodesk.Revit.Proxy.DB.Structure.IRebarSpliceServerBridgeCreator.create();
    }
    /// <summary>
    /// Calls the same create as CreateRebarSpliceServerBridge and returns creator unchanged, so
    /// each call to either method invokes create again.
    /// </summary>
    internal static unsafe d.IRebarSpliceServerBridgeCreatorConstructor* InitRebarSpliceServerBridgeCreator(d.IRebarSpliceServerBridgeCreatorConstructor* creator) {
        Autodesk.Revit.Proxy.DB.Structure.IRebarSpliceServerBridgeCreator.create();
        return creator;
    }
    /// <summary>
    /// Same eight-byte zeroing, applied to an aoy handle.
    /// </summary>
    internal static unsafe aoy* ResetAoyHandle(aoy* handle) {
        *(long*)handle = 0;
        return handle;
    }
    /// <summary>
    /// Same eight-byte zeroing, applied to a handle typed as NativeBlock119.
    /// </summary>
    internal static unsafe NativeBlock119* ResetAouHandle(NativeBlock119* handle) {
        *(long*)handle = 0;
        return handle;
    }
    internal static unsafe aoz* ResetAozHandle(aoz* handle) {
        *(long*)handle = 0;
        return handle;
    }
    /// <summary>
    /// Maps a null native pointer to a null proxy; otherwise wraps it, passing false in the
    /// position where the Creator methods pass their owned flag. Unlike the splice geometry
    /// conversion, the pointer is taken directly and nothing on the native side is cleared.
    /// </summary>
    internal static unsafe void ConvertNativeToRebarCurvesData(RebarCurvesData* nativeObj, ref Autodesk.Revit.Proxy.DB.Structure.RebarCurvesDataProxy managedObj) {
        unsafe {
            if (nativeObj == null) {
                managedObj = null;
            } else {
                managedObj = new Autodesk.Revit.Proxy.DB.Structure.RebarCurvesDataProxy(nativeObj, false);
            }
            return;
        }
    }
    /// <summary>
    /// Reverse direction of the method above: a non-null proxy yields its native pointer, a null
    /// one follows the convParam rules.
    /// </summary>
    internal static unsafe void ConvertRebarCurvesDataToNative(Autodesk.Revit.Proxy.DB.Structure.RebarCurvesDataProxy managedObj, RebarCurvesData** nativeObj, ManagedProxyToNativeParameter convParam) {
        if (managedObj == null) {
            if (convParam is null) {
                return;
            }
            if (convParam.Option == ManagedProxyToNativeOption.NullAllowed) {
                *nativeObj = null;
                return;
            }
            throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\inc\\APIRebarCurvesDataProxyTypeConverter.h", 72, "APIRebarCurvesDataProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
        }
        *nativeObj = managedObj.getNativeObjectAsRebarCurvesData();
    }
    /// <summary>
    /// Same shape as the curves data conversion: null maps to null, and anything else is wrapped
    /// with false as the second constructor argument.
    /// </summary>
    internal static unsafe void ConvertNativeToRebarHandleNameData(RebarHandleNameData* nativeObj, ref Autodesk.Revit.Proxy.DB.Structure.RebarHandleNameDataProxy managedObj) {
        unsafe {
            if (nativeObj == null) {
                managedObj = null;
            } else {
                managedObj = new Autodesk.Revit.Proxy.DB.Structure.RebarHandleNameDataProxy(nativeObj, false);
            }
            return;
        }
    }
    /// <summary>
    /// Reverse of the handle name conversion above, using the usual three-way null handling.
    /// </summary>
    internal static unsafe void ConvertRebarHandleNameDataToNative(Autodesk.Revit.Proxy.DB.Structure.RebarHandleNameDataProxy managedObj, RebarHandleNameData** nativeObj, ManagedProxyToNativeParameter convParam) {
        if (managedObj == null) {
            if (convParam is null) {
                return;
            }
            if (convParam.Option == ManagedProxyToNativeOption.NullAllowed) {
                *nativeObj = null;
                return;
            }
            throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\inc\\APIRebarHandleNameDataProxyTypeConverter.h", 72, "APIRebarHandleNameDataProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
        }
        *nativeObj = managedObj.getNativeObjectAsRebarHandleNameData();
    }
    /// <summary>
    /// Null maps to null; otherwise the position data pointer is wrapped with false as the second
    /// constructor argument.
    /// </summary>
    internal static unsafe void ConvertNativeToRebarHandlePositionData(RebarHandlePositionData* nativeObj, ref Autodesk.Revit.Proxy.DB.Structure.RebarHandlePositionDataProxy managedObj) {
        unsafe {
            if (nativeObj == null) {
                managedObj = null;
            } else {
                managedObj = new Autodesk.Revit.Proxy.DB.Structure.RebarHandlePositionDataProxy(nativeObj, false);
            }
            return;
        }
    }
    /// <summary>
    /// The getter's result is cast to RebarHandlePositionData* before it is stored; the null rules
    /// match the other converters.
    /// </summary>
    internal static unsafe void ConvertRebarHandlePositionDataToNative(Autodesk.Revit.Proxy.DB.Structure.RebarHandlePositionDataProxy managedObj, RebarHandlePositionData** nativeObj, ManagedProxyToNativeParameter convParam) {
        if (managedObj == null) {
            if (convParam is null) {
                return;
            }
            if (convParam.Option == ManagedProxyToNativeOption.NullAllowed) {
                *nativeObj = null;
                return;
            }
            throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\inc\\APIRebarHandlePositionDataProxyTypeConverter.h", 72, "APIRebarHandlePositionDataProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
        }
        *nativeObj = (RebarHandlePositionData*)managedObj.getNativeObjectAsRebarHandlePositionData();
    }
    /// <summary>
    /// Null maps to null; otherwise the handles data pointer is wrapped with false as the second
    /// constructor argument.
    /// </summary>
    internal static unsafe void ConvertNativeToRebarHandlesData(RebarHandlesData* nativeObj, ref Autodesk.Revit.Proxy.DB.Structure.RebarHandlesDataProxy managedObj) {
        unsafe {
            if (nativeObj == null) {
                managedObj = null;
            } else {
                managedObj = new Autodesk.Revit.Proxy.DB.Structure.RebarHandlesDataProxy(nativeObj, false);
            }
            return;
        }
    }
    /// <summary>
    /// Reverse of the handles data conversion above, using the usual three-way null handling.
    /// </summary>
    internal static unsafe void ConvertRebarHandlesDataToNative(Autodesk.Revit.Proxy.DB.Structure.RebarHandlesDataProxy managedObj, RebarHandlesData** nativeObj, ManagedProxyToNativeParameter convParam) {
        if (managedObj == null) {
            if (convParam is null) {
                return;
            }
            if (convParam.Option == ManagedProxyToNativeOption.NullAllowed) {
                *nativeObj = null;
                return;
            }
            throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\inc\\APIRebarHandlesDataProxyTypeConverter.h", 72, "APIRebarHandlesDataProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
        }
        *nativeObj = managedObj.getNativeObjectAsRebarHandlesData();
    }
    /// <summary>
    /// Null maps to null; otherwise the trim and extend data pointer is wrapped with false as the
    /// second constructor argument.
    /// </summary>
    internal static unsafe void ConvertNativeToRebarTrimExtendData(RebarTrimExtendData* nativeObj, ref Autodesk.Revit.Proxy.DB.Structure.RebarTrimExtendDataProxy managedObj) {
        unsafe {
            if (nativeObj == null) {
                managedObj = null;
            } else {
                managedObj = new Autodesk.Revit.Proxy.DB.Structure.RebarTrimExtendDataProxy(nativeObj, false);
            }
            return;
        }
    }
    /// <summary>
    /// The getter's result is cast to RebarTrimExtendData* before it is stored; the null rules
    /// match the other converters.
    /// </summary>
    internal static unsafe void ConvertRebarTrimExtendDataToNative(Autodesk.Revit.Proxy.DB.Structure.RebarTrimExtendDataProxy managedObj, RebarTrimExtendData** nativeObj, ManagedProxyToNativeParameter convParam) {
        if (managedObj == null) {
            if (convParam is null) {
                return;
            }
            if (convParam.Option == ManagedProxyToNativeOption.NullAllowed) {
                *nativeObj = null;
                return;
            }
            throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\inc\\APIRebarTrimExtendDataProxyTypeConverter.h", 72, "APIRebarTrimExtendDataProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
        }
        *nativeObj = (RebarTrimExtendData*)managedObj.getNativeObjectAsRebarTrimExtendData();
    }
    internal static void CreateRebarUpdateServerBridge() {
        Autodesk.Revit.Proxy.DB.Structure.IRebarUpdateServerBridgeCreator.create();
    }
    /// <summary>
    /// Like the splice bridge initializer: runs IRebarUpdateServerBridgeCreator.create on each call
    /// and returns creator unchanged.
    /// </summary>
    internal static unsafe d.IRebarUpdateServerBridgeCreatorConstructor* InitRebarUpdateServerBridgeCreator(d.IRebarUpdateServerBridgeCreatorConstructor* creator) {
        Autodesk.Revit.Proxy.DB.Structure.IRebarUpdateServerBridgeCreator.create();
        return creator;
    }
    /// <summary>
    /// Wraps the span symbol pointer with the caller's owned flag; null is not checked here.
    /// </summary>
    internal static unsafe object PathReinSpanSymbolProxy_PathReinSpanSymbol_Creator(PathReinSpanSymbol* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned) {
        return new Autodesk.Revit.Proxy.DB.Structure.PathReinSpanSymbolProxy(pNativeObj, owned);
    }
    /// <summary>
    /// Same three-way null handling; the getter's result is cast to PathReinforcement* before it is
    /// stored.
    /// </summary>
    internal static unsafe void ConvertPathReinforcementToNative(Autodesk.Revit.Proxy.DB.Structure.PathReinforcementProxy managedObj, PathReinforcement** nativeObj, ManagedProxyToNativeParameter convParam) {
        if (managedObj is null) {
            if (convParam is null) {
                return;
            }
            if (convParam.Option == ManagedProxyToNativeOption.NullAllowed) {
                *nativeObj = null;
                return;
            }
            throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\inc\\APIPathReinforcementProxyTypeConverter.h", 76, "APIPathReinforcementProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
        }
        *nativeObj = (PathReinforcement*)managedObj.getNativeObjectAsPathReinforcement();
    }
    internal static unsafe object PathReinforcementProxy_PathReinforcement_Creator(PathReinforcement* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned) {
        return new Autodesk.Revit.Proxy.DB.Structure.PathReinforcementProxy(pNativeObj, owned);
    }
    internal static unsafe object PathReinforcementTypeProxy_PathReinforcementType_Creator(PathReinforcementType* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned) {
        return new Autodesk.Revit.Proxy.DB.Structure.PathReinforcementTypeProxy(pNativeObj, owned);
    }
    /// <summary>
    /// Same three-way null handling; a non-null bar type proxy stores its pointer without a cast.
    /// </summary>
    internal static unsafe void ConvertRebarBarTypeToNative(Autodesk.Revit.Proxy.DB.Structure.RebarBarTypeProxy managedObj, RebarBarType** nativeObj, ManagedProxyToNativeParameter convParam) {
        if (managedObj is null) {
            if (convParam is null) {
                return;
            }
            if (convParam.Option == ManagedProxyToNativeOption.NullAllowed) {
                *nativeObj = null;
                return;
            }
            throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship\\2026_px64\\Source\\Rebar\\RebarDBAPI\\inc\\APIRebarBarTypeProxyTypeConverter.h", 76, "APIRebarBarTypeProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
        }
        *nativeObj = managedObj.getNativeObjectAsRebarBarType();
    }
    /// <summary>
    /// Wraps the bar type pointer with the caller's owned flag, matching the other Creator methods.
    /// </summary>
    internal static unsafe object RebarBarTypeProxy_RebarBarType_Creator(RebarBarType* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned) {
        return new Autodesk.Revit.Proxy.DB.Structure.RebarBarTypeProxy(pNativeObj, owned);
    }
}
