/*
 * Converts between managed Revit proxy objects and native objects in both directions, through
 * static helpers that read and write raw pointer slots. ToNative converters take a proxy and store
 * its native pointer in a caller's slot. A ManagedProxyToNativeParameter decides whether a null
 * proxy is skipped, turned into a zero pointer or rejected with an ArgumentNullExceptionProxy.
 * NativeTo converters and the Creator methods go the other way, wrapping a native pointer in a new
 * proxy whose owned flag comes from the caller or is fixed per converter, and two of them clear
 * the source slot when they pass owned as true. Free methods run a per-type helper and then,
 * depending on flag bits, release a fixed number of bytes; ZeroNativeHandle overloads clear an
 * 8-byte handle, and colors cross as a single 32-bit value rather than a pointer.
 */
using Autodesk.Revit.Proxy;

internal partial class Module1
{
    /// <summary>
    /// Writes eight zero bytes at h, whatever the handle type's declared layout, and returns the
    /// same h so the call can be used inline as an expression. Each ZeroNativeHandle overload below
    /// repeats this body for another handle type.
    /// </summary>
    internal static unsafe NativeHandleOne* ZeroNativeHandle(NativeHandleOne* h)
    {
        *(long*)h = 0L;
        return h;
    }

    /// <summary>
    /// Same 8-byte clear for a NativeBlock123. Only the first eight bytes are written, so any bytes
    /// the block holds beyond them keep their earlier values.
    /// </summary>
    internal static unsafe NativeBlock123* ZeroNativeHandle(NativeBlock123* h)
    {
        *(long*)h = 0L;
        return h;
    }

    /// <summary>
    /// Eight-byte clear for NativeHandleThree, returning the pointer it was given.
    /// </summary>
    internal static unsafe NativeHandleThree* ZeroNativeHandle(NativeHandleThree* h)
    {
        *(long*)h = 0L;
        return h;
    }

    /// <summary>
    /// Hands both arguments to qap unchanged. Because managedObj is passed by ref, qap can assign a
    /// different proxy reference, and the caller sees that assignment after the call returns.
    /// </summary>
    internal static unsafe void ConvertFolderItemInfoToProxy(FolderItemInfo* nativeObj, ref Autodesk.Revit.Proxy.DB.FolderItemInfoProxy managedObj)
    {
        qap(nativeObj, ref managedObj);
    }

    /// <summary>
    /// Calls vgz on h before anything else. Only when bit 0 of flags is set are 24 bytes at h then
    /// released through delete, so flags 0 runs vgz alone and flags 1 runs both steps. The original
    /// pointer is returned either way, including after the release, so a caller that passed bit 0
    /// must not read through it afterwards.
    /// </summary>
    internal static unsafe void* FreeFolderItemInfo(FolderItemInfo* h, uint flags)
    {
        vgz(h);
        // Only bit 0 is tested here; every other bit of flags is ignored by this method.
        if ((flags & 1u) != 0u)
        {
            delete(h, 24ul);
        }
        return h;
    }

    /// <summary>
    /// Wraps the native pointer in a new BrowserOrganizationProxy and passes owned through
    /// unchanged. The U1 marshalling attribute makes the flag cross the native boundary as a single
    /// byte rather than a four-byte value.
    /// </summary>
    internal static unsafe object BrowserOrganizationProxy_BrowserOrganization_Creator(BrowserOrganization* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new Autodesk.Revit.Proxy.DB.BrowserOrganizationProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Stores the native pointer behind a BuildingOperatingDayScheduleProxy into the slot at
    /// nativeObj. A null proxy has three outcomes chosen by convParam: a null convParam writes
    /// nothing and throws nothing, the ReplaceWithNullPtr option writes a zero pointer, and any
    /// other option throws. Every pointer ToNative converter below repeats this structure with its
    /// own types and accessor.
    /// </summary>
    internal static unsafe void ConvertHVACLoadScheduleElemToNative(Autodesk.Revit.Proxy.DB.Analysis.BuildingOperatingDayScheduleProxy managedObj, HVACLoadScheduleElem** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            // With no conversion parameter this branch is empty, so the slot keeps whatever it
            // held before the call, which may be an earlier pointer rather than zero.
            if (convParam == null)
            {
            }
            else if (convParam.Option == ManagedProxyToNativeOption.ReplaceWithNullPtr)
            {
                *(long*)nativeObj = 0L;
            }
            else
            {
                // The thrown exception carries a FunctionIdProxy built from a header path, a fixed
                // line number and this converter's name, together with convParam.ArgName and
                // convParam.ToString(). Those values identify which converter and which argument
                // received the null proxy.
                string fnName = "APIHVACLoadScheduleElemProxyTypeConverter::ManagedToNative";
                throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(
                    new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APIHVACLoadScheduleElemProxyTypeConverter.h", 79, fnName),
                    convParam.ArgName,
                    convParam.ToString());
            }
        }
        else
        {
            *nativeObj = (HVACLoadScheduleElem*)managedObj.getNativeObjectAsHVACLoadScheduleElem();
        }
    }

    /// <summary>
    /// Creates a BuildingOperatingYearScheduleProxy over pNativeObj; whether the proxy holds the
    /// native object is decided entirely by the caller's owned flag.
    /// </summary>
    internal static unsafe object BuildingOperatingYearScheduleProxy_BuildingOperatingYearSchedule_Creator(BuildingOperatingYearSchedule* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new Autodesk.Revit.Proxy.DB.Analysis.BuildingOperatingYearScheduleProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Creates a CircleLightShapeProxy from the Lighting namespace over pNativeObj, with owned
    /// passed through.
    /// </summary>
    internal static unsafe object CircleLightShapeProxy_CircleLightShape_Creator(CircleLightShape* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new Autodesk.Revit.Proxy.DB.Lighting.CircleLightShapeProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Eight-byte clear for NativeHandleFour, returning h unchanged.
    /// </summary>
    internal static unsafe NativeHandleFour* ZeroNativeHandle(NativeHandleFour* h)
    {
        *(long*)h = 0L;
        return h;
    }

    /// <summary>
    /// Creates a ColorFillLegendProxy over pNativeObj, passing owned through.
    /// </summary>
    internal static unsafe object ColorFillLegendProxy_ColorFillLegend_Creator(ColorFillLegend* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new Autodesk.Revit.Proxy.DB.ColorFillLegendProxy(pNativeObj, owned);
    }

    /// <summary>
    /// For a non-null ConnectorElementProxy, the result of getNativeObjectAsConnectorElem is cast
    /// and stored in the slot. A pointer cast in C# performs no runtime type check, so the slot
    /// receives whatever address the accessor returns.
    /// </summary>
    internal static unsafe void ConvertConnectorElemToNative(Autodesk.Revit.Proxy.DB.ConnectorElementProxy managedObj, ConnectorElem** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam == null)
            {
            }
            else if (convParam.Option == ManagedProxyToNativeOption.ReplaceWithNullPtr)
            {
                *(long*)nativeObj = 0L;
            }
            else
            {
                // The line number given to FunctionIdProxy is a literal that differs between
                // converters (69, 75, 79, 82, 99, 120 and 40 appear in this file), so it works
                // together with fnName to tell the converters apart.
                string fnName = "APIConnectorElemProxyTypeConverter::ManagedToNative";
                throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(
                    new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APIConnectorElemProxyTypeConverter.h", 79, fnName),
                    convParam.ArgName,
                    convParam.ToString());
            }
        }
        else
        {
            *nativeObj = (ConnectorElem*)managedObj.getNativeObjectAsConnectorElem();
        }
    }

    internal static unsafe void ConvertGEdgeToNative(Autodesk.Revit.Proxy.DB.EdgeProxy managedObj, GEdge** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam == null)
            {
            }
            else if (convParam.Option == ManagedProxyToNativeOption.ReplaceWithNullPtr)
            {
                *(long*)nativeObj = 0L;
            }
            else
            {
                string fnName = "APIGEdgeProxyTypeConverter::ManagedToNative";
                throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(
                    new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIGEdgeProxyTypeConverter.h", 99, fnName),
                    convParam.ArgName,
                    convParam.ToString());
            }
        }
        else
        {
            *nativeObj = (GEdge*)managedObj.getNativeObjectAsConstGEdge();
        }
    }

    /// <summary>
    /// Creates a ConnectorElementProxy over pNativeObj. That proxy type is the one
    /// ConvertConnectorElemToNative accepts, so a pointer wrapped here can be read back out through
    /// getNativeObjectAsConnectorElem.
    /// </summary>
    internal static unsafe object ConnectorElementProxy_ConnectorElem_Creator(ConnectorElem* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new Autodesk.Revit.Proxy.DB.ConnectorElementProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Wraps a CoordinateSystemDisplayElem pointer in an InternalOriginProxy; the native and proxy
    /// type names differ, and owned is passed through.
    /// </summary>
    internal static unsafe object InternalOriginProxy_CoordinateSystemDisplayElem_Creator(CoordinateSystemDisplayElem* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new Autodesk.Revit.Proxy.DB.InternalOriginProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Fills a CurveElem slot from a CurveElementProxy, applying the same null rule as the other
    /// pointer converters.
    /// </summary>
    internal static unsafe void ConvertCurveElemToNative(Autodesk.Revit.Proxy.DB.CurveElementProxy managedObj, CurveElem** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam == null)
            {
            }
            else if (convParam.Option == ManagedProxyToNativeOption.ReplaceWithNullPtr)
            {
                *(long*)nativeObj = 0L;
            }
            else
            {
                string fnName = "APICurveElemProxyTypeConverter::ManagedToNative";
                throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(
                    new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APICurveElemProxyTypeConverter.h", 79, fnName),
                    convParam.ArgName,
                    convParam.ToString());
            }
        }
        else
        {
            *nativeObj = (CurveElem*)managedObj.getNativeObjectAsCurveElem();
        }
    }

    /// <summary>
    /// Fills a ReferencePoint slot from a ReferencePointProxy; a null proxy with a null convParam
    /// leaves the slot untouched.
    /// </summary>
    internal static unsafe void ConvertReferencePointToNative(Autodesk.Revit.Proxy.DB.ReferencePointProxy managedObj, ReferencePoint** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam == null)
            {
            }
            else if (convParam.Option == ManagedProxyToNativeOption.ReplaceWithNullPtr)
            {
                *(long*)nativeObj = 0L;
            }
            else
            {
                string fnName = "APIReferencePointProxyTypeConverter::ManagedToNative";
                throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(
                    new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APIReferencePointProxyTypeConverter.h", 79, fnName),
                    convParam.ArgName,
                    convParam.ToString());
            }
        }
        else
        {
            *nativeObj = (ReferencePoint*)managedObj.getNativeObjectAsReferencePoint();
        }
    }

    /// <summary>
    /// Calls vhf on h first, then releases 16 bytes only when bit 0 of flags is set, and returns h
    /// in both cases.
    /// </summary>
    internal static unsafe void* FreeCurveByPointsUtils(CurveByPointsUtils* h, uint flags)
    {
        vhf(h);
        if ((flags & 1u) != 0u)
        {
            delete(h, 16ul);
        }
        return h;
    }

    internal static unsafe void ConvertConstGCurveToNative(Autodesk.Revit.Proxy.DB.CurveProxy managedObj, GCurve** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam == null)
            {
            }
            else if (convParam.Option == ManagedProxyToNativeOption.ReplaceWithNullPtr)
            {
                *(long*)nativeObj = 0L;
            }
            else
            {
                string fnName = "APIGCurveProxyTypeConverter::ManagedToNative";
                throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(
                    new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIGCurveProxyTypeConverter.h", 99, fnName),
                    convParam.ArgName,
                    convParam.ToString());
            }
        }
        else
        {
            *nativeObj = (GCurve*)managedObj.getNativeObjectAsConstGCurve();
        }
    }

    /// <summary>
    /// Uses the non-const accessor getNativeObjectAsGCurve. Its null handling otherwise matches
    /// ConvertConstGCurveToNative step for step.
    /// </summary>
    internal static unsafe void ConvertGCurveToNative(Autodesk.Revit.Proxy.DB.CurveProxy managedObj, GCurve** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam == null)
            {
            }
            else if (convParam.Option == ManagedProxyToNativeOption.ReplaceWithNullPtr)
            {
                *(long*)nativeObj = 0L;
            }
            else
            {
                string fnName = "APIGCurveProxyTypeConverter::ManagedToNative";
                throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(
                    new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIGCurveProxyTypeConverter.h", 120, fnName),
                    convParam.ArgName,
                    convParam.ToString());
            }
        }
        else
        {
            *nativeObj = (GCurve*)managedObj.getNativeObjectAsGCurve();
        }
    }

    /// <summary>
    /// Eight-byte clear for NativeHandleFive, returning h.
    /// </summary>
    internal static unsafe NativeHandleFive* ZeroNativeHandle(NativeHandleFive* h)
    {
        *(long*)h = 0L;
        return h;
    }

    /// <summary>
    /// Creates a CurveElementFilterProxy over pNativeObj, with owned passed through.
    /// </summary>
    internal static unsafe object CurveElementFilterProxy_CurveElementFilter_Creator(CurveElementFilter* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new Autodesk.Revit.Proxy.DB.CurveElementFilterProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Reads the first eight bytes at nativeObj as a long and passes that value, not the pointer
    /// itself, to qci along with the caller's reference. Unlike ConvertNativeToCustomFieldData,
    /// nothing here writes to the slot afterwards.
    /// </summary>
    internal static unsafe void ConvertNativeToCustomFieldProperties(NativeRecord081* nativeObj, ref Autodesk.Revit.Proxy.DB.ICustomFieldPropertiesBase managedObj)
    {
        qci(*(long*)nativeObj, ref managedObj);
    }

    /// <summary>
    /// Calls xei on h, then releases 56 bytes when bit 0 of flags is set, and returns h.
    /// </summary>
    internal static unsafe void* FreeScheduleItem(ScheduleItem* h, uint flags)
    {
        xei(h);
        if ((flags & 1u) != 0u)
        {
            delete(h, 56ul);
        }
        return h;
    }

    /// <summary>
    /// vhy always runs first. When bit 0 is set, bit 2 picks the next step: flags 1 (bit 2 clear)
    /// calls vhx(h), and flags 5 (both bits set) releases 152 bytes through delete. Flags without
    /// bit 0, such as 0 or 4, run only vhy, so bit 2 alone has no effect.
    /// </summary>
    internal static unsafe void* FreeCustomFieldData(CustomFieldData* h, uint flags)
    {
        vhy(h);
        if ((flags & 1u) != 0u)
        {
            // This is the only Free method here that tests a second bit; the others look at bit 0
            // alone.
            if ((flags & 4u) == 0u)
            {
                vhx(h);
            }
            else
            {
                delete(h, 152ul);
            }
        }
        return h;
    }

    /// <summary>
    /// Treats nativeObj as a slot holding one 8-byte pointer. A zero slot yields a null proxy and
    /// leaves the slot as it is. Otherwise the pointer moves into a new CustomFieldDataProxy
    /// created with owned true, and the slot is zeroed so that after the call the proxy is the only
    /// holder of that address.
    /// </summary>
    internal static unsafe void ConvertNativeToCustomFieldData(NativeCustomFieldDataHandle* nativeObj, ref Autodesk.Revit.Proxy.DB.CustomFieldDataProxy managedObj)
    {
        ulong handle = (ulong)(*(long*)nativeObj);
        // The byte cast and the comparison with zero amount to handle == 0.
        if ((byte)(handle == 0ul ? 1 : 0) != 0)
        {
            managedObj = null;
        }
        else
        {
            // The pointer is copied into nativePtr before the slot is cleared, so the proxy
            // constructor still receives the original address.
            CustomFieldData* nativePtr = (CustomFieldData*)handle;
            *(long*)nativeObj = 0L;
            managedObj = new Autodesk.Revit.Proxy.DB.CustomFieldDataProxy(nativePtr, true);
        }
    }

    internal static unsafe void ConvertCustomFieldGraphicsToNative(Autodesk.Revit.Proxy.DB.CustomFieldGraphicsProxy managedObj, CustomFieldGraphics** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam == null)
            {
            }
            else if (convParam.Option == ManagedProxyToNativeOption.ReplaceWithNullPtr)
            {
                *(long*)nativeObj = 0L;
            }
            else
            {
                string fnName = "APICustomFieldGraphicsProxyTypeConverter::ManagedToNative";
                throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(
                    new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APICustomFieldGraphicsProxyTypeConverter.h", 69, fnName),
                    convParam.ArgName,
                    convParam.ToString());
            }
        }
        else
        {
            *nativeObj = (CustomFieldGraphics*)managedObj.getNativeObjectAsCustomFieldGraphics();
        }
    }

    /// <summary>
    /// Fills a CustomFieldInformation slot, following the same three-way handling of a null proxy.
    /// </summary>
    internal static unsafe void ConvertCustomFieldInformationToNative(Autodesk.Revit.Proxy.DB.CustomFieldInformationProxy managedObj, CustomFieldInformation** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam == null)
            {
            }
            else if (convParam.Option == ManagedProxyToNativeOption.ReplaceWithNullPtr)
            {
                *(long*)nativeObj = 0L;
            }
            else
            {
                string fnName = "APICustomFieldInformationProxyTypeConverter::ManagedToNative";
                throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(
                    new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APICustomFieldInformationProxyTypeConverter.h", 69, fnName),
                    convParam.ArgName,
                    convParam.ToString());
            }
        }
        else
        {
            *nativeObj = (CustomFieldInformation*)managedObj.getNativeObjectAsCustomFieldInformation();
        }
    }

    /// <summary>
    /// Fills a CustomFieldNecessaryData slot from its proxy's
    /// getNativeObjectAsCustomFieldNecessaryData accessor.
    /// </summary>
    internal static unsafe void ConvertCustomFieldNecessaryDataToNative(Autodesk.Revit.Proxy.DB.CustomFieldNecessaryDataProxy managedObj, CustomFieldNecessaryData** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam == null)
            {
            }
            else if (convParam.Option == ManagedProxyToNativeOption.ReplaceWithNullPtr)
            {
                *(long*)nativeObj = 0L;
            }
            else
            {
                string fnName = "APICustomFieldNecessaryDataProxyTypeConverter::ManagedToNative";
                throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(
                    new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APICustomFieldNecessaryDataProxyTypeConverter.h", 69, fnName),
                    convParam.ArgName,
                    convParam.ToString());
            }
        }
        else
        {
            *nativeObj = (CustomFieldNecessaryData*)managedObj.getNativeObjectAsCustomFieldNecessaryData();
        }
    }

    /// <summary>
    /// Reads the slot the same way as ConvertNativeToCustomFieldData, but creates the proxy with
    /// owned false and leaves the slot's pointer in place. After the call, the slot and the proxy
    /// both refer to the same native address.
    /// </summary>
    internal static unsafe void ConvertNativeToCustomFieldOneRowData(NativeCustomFieldOneRowDataHandle* nativeObj, ref Autodesk.Revit.Proxy.DB.CustomFieldOneRowDataProxy managedObj)
    {
        ulong handle = (ulong)(*(long*)nativeObj);
        if ((byte)(handle == 0ul ? 1 : 0) != 0)
        {
            managedObj = null;
        }
        else
        {
            CustomFieldOneRowData* nativePtr = (CustomFieldOneRowData*)handle;
            managedObj = new Autodesk.Revit.Proxy.DB.CustomFieldOneRowDataProxy(nativePtr, false);
        }
    }

    internal static unsafe void ConvertCustomFieldOneRowDataToNative(Autodesk.Revit.Proxy.DB.CustomFieldOneRowDataProxy managedObj, CustomFieldOneRowData** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam == null)
            {
            }
            else if (convParam.Option == ManagedProxyToNativeOption.ReplaceWithNullPtr)
            {
                *(long*)nativeObj = 0L;
            }
            else
            {
                string fnName = "APICustomFieldOneRowDataProxyTypeConverter::ManagedToNative";
                throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(
                    new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APICustomFieldOneRowDataProxyTypeConverter.h", 75, fnName),
                    convParam.ArgName,
                    convParam.ToString());
            }
        }
        else
        {
            *nativeObj = (CustomFieldOneRowData*)managedObj.getNativeObjectAsCustomFieldOneRowData();
        }
    }

    internal static unsafe void ConvertConstGNodeToNative(Autodesk.Revit.Proxy.DB.GeometryObjectProxy managedObj, GNode** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam == null)
            {
            }
            else if (convParam.Option == ManagedProxyToNativeOption.ReplaceWithNullPtr)
            {
                *(long*)nativeObj = 0L;
            }
            else
            {
                string fnName = "APIGNodeProxyTypeConverter::ManagedToNative";
                throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(
                    new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIGNodeProxyTypeConverter.h", 99, fnName),
                    convParam.ArgName,
                    convParam.ToString());
            }
        }
        else
        {
            *nativeObj = (GNode*)managedObj.getNativeObjectAsConstGNode();
        }
    }

    internal static unsafe void ConvertGNodeToNative(Autodesk.Revit.Proxy.DB.GeometryObjectProxy managedObj, GNode** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam == null)
            {
            }
            else if (convParam.Option == ManagedProxyToNativeOption.ReplaceWithNullPtr)
            {
                *(long*)nativeObj = 0L;
            }
            else
            {
                string fnName = "APIGNodeProxyTypeConverter::ManagedToNative";
                throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(
                    new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Foundation\\GeomUtilAPI\\inc\\APIGNodeProxyTypeConverter.h", 120, fnName),
                    convParam.ArgName,
                    convParam.ToString());
            }
        }
        else
        {
            *nativeObj = (GNode*)managedObj.getNativeObjectAsGNode();
        }
    }

    /// <summary>
    /// Calls vhz on h, then releases 64 bytes when bit 0 of flags is set.
    /// </summary>
    internal static unsafe void* FreeCustomFieldInformation(CustomFieldInformation* h, uint flags)
    {
        vhz(h);
        if ((flags & 1u) != 0u)
        {
            delete(h, 64ul);
        }
        return h;
    }

    /// <summary>
    /// Calls via on h, then releases 24 bytes when bit 0 of flags is set.
    /// </summary>
    internal static unsafe void* FreeCustomFieldNecessaryData(CustomFieldNecessaryData* h, uint flags)
    {
        via(h);
        if ((flags & 1u) != 0u)
        {
            delete(h, 24ul);
        }
        return h;
    }

    /// <summary>
    /// Eight-byte clear for NativeHandleSix, returning h.
    /// </summary>
    internal static unsafe NativeHandleSix* ZeroNativeHandle(NativeHandleSix* h)
    {
        *(long*)h = 0L;
        return h;
    }

    /// <summary>
    /// Calls vib on h, then releases 24 bytes when bit 0 of flags is set.
    /// </summary>
    internal static unsafe void* FreeCustomFieldValue(CustomFieldValue* h, uint flags)
    {
        vib(h);
        if ((flags & 1u) != 0u)
        {
            delete(h, 24ul);
        }
        return h;
    }

    /// <summary>
    /// Calls vic on h, then releases 232 bytes when bit 0 of flags is set, the largest fixed
    /// release size among the Free methods here.
    /// </summary>
    internal static unsafe void* FreeCustomFieldOneRowData(CustomFieldOneRowData* h, uint flags)
    {
        vic(h);
        if ((flags & 1u) != 0u)
        {
            delete(h, 232ul);
        }
        return h;
    }

    /// <summary>
    /// Calls vid on h, then releases 16 bytes when bit 0 of flags is set.
    /// </summary>
    internal static unsafe void* FreeCustomFieldGraphics(CustomFieldGraphics* h, uint flags)
    {
        vid(h);
        if ((flags & 1u) != 0u)
        {
            delete(h, 16ul);
        }
        return h;
    }

    /// <summary>
    /// Eight-byte clear for NativeHandleSeven, returning h.
    /// </summary>
    internal static unsafe NativeHandleSeven* ZeroNativeHandle(NativeHandleSeven* h)
    {
        *(long*)h = 0L;
        return h;
    }

    /// <summary>
    /// Fills a CustomFieldValue slot from a CustomFieldValueProxy, applying the same null rule.
    /// </summary>
    internal static unsafe void ConvertCustomFieldValueToNative(Autodesk.Revit.Proxy.DB.CustomFieldValueProxy managedObj, CustomFieldValue** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam == null)
            {
            }
            else if (convParam.Option == ManagedProxyToNativeOption.ReplaceWithNullPtr)
            {
                *(long*)nativeObj = 0L;
            }
            else
            {
                string fnName = "APICustomFieldValueProxyTypeConverter::ManagedToNative";
                throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(
                    new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APICustomFieldValueProxyTypeConverter.h", 69, fnName),
                    convParam.ArgName,
                    convParam.ToString());
            }
        }
        else
        {
            *nativeObj = (CustomFieldValue*)managedObj.getNativeObjectAsCustomFieldValue();
        }
    }

    /// <summary>
    /// Creates a CustomInitialColorProxy from the Lighting namespace over pNativeObj.
    /// </summary>
    internal static unsafe object CustomInitialColorProxy_CustomInitialColor_Creator(CustomInitialColor* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new Autodesk.Revit.Proxy.DB.Lighting.CustomInitialColorProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Maps a BoundingBoxXYZProxy to a BoundedSpace slot. The managed and native type names differ,
    /// and the accessor getNativeObjectAsBoundedSpace is what links them.
    /// </summary>
    internal static unsafe void ConvertBoundedSpaceToNative(Autodesk.Revit.Proxy.DB.BoundingBoxXYZProxy managedObj, BoundedSpace** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam == null)
            {
            }
            else if (convParam.Option == ManagedProxyToNativeOption.ReplaceWithNullPtr)
            {
                *(long*)nativeObj = 0L;
            }
            else
            {
                string fnName = "APIBoundedSpaceProxyTypeConverter::ManagedToNative";
                throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(
                    new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Foundation\\UtilityAPI\\inc\\APIBoundedSpaceProxyTypeConverter.h", 75, fnName),
                    convParam.ArgName,
                    convParam.ToString());
            }
        }
        else
        {
            *nativeObj = (BoundedSpace*)managedObj.getNativeObjectAsBoundedSpace();
        }
    }

    internal static unsafe void ConvertRenderSettingsToNative(Autodesk.Revit.Proxy.DB.RenderingSettingsProxy managedObj, GRenderSettings** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam == null)
            {
            }
            else if (convParam.Option == ManagedProxyToNativeOption.ReplaceWithNullPtr)
            {
                *(long*)nativeObj = 0L;
            }
            else
            {
                string fnName = "APIGRenderSettingsProxyTypeConverter::ManagedToNative";
                throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(
                    new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Foundation\\GraphicsAPI\\inc\\APIGRenderSettingsProxyTypeConverter.h", 82, fnName),
                    convParam.ArgName,
                    convParam.ToString());
            }
        }
        else
        {
            *nativeObj = (GRenderSettings*)managedObj.getNativeObjectAsGRenderSettings();
        }
    }

    /// <summary>
    /// Fills a ViewOrientation3D slot from a ViewOrientation3DProxy.
    /// </summary>
    internal static unsafe void ConvertViewOrientation3DToNative(Autodesk.Revit.Proxy.DB.ViewOrientation3DProxy managedObj, ViewOrientation3D** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam == null)
            {
            }
            else if (convParam.Option == ManagedProxyToNativeOption.ReplaceWithNullPtr)
            {
                *(long*)nativeObj = 0L;
            }
            else
            {
                string fnName = "APIViewOrientation3DProxyTypeConverter::ManagedToNative";
                throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(
                    new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APIViewOrientation3DProxyTypeConverter.h", 69, fnName),
                    convParam.ArgName,
                    convParam.ToString());
            }
        }
        else
        {
            *nativeObj = (ViewOrientation3D*)managedObj.getNativeObjectAsViewOrientation3D();
        }
    }

    /// <summary>
    /// Creates a View3DProxy over a DBView3d pointer, with owned passed through.
    /// </summary>
    internal static unsafe object View3DProxy_DBView3d_Creator(DBView3d* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new Autodesk.Revit.Proxy.DB.View3DProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Creates a ViewDraftingProxy over a DBViewAnonDrafting pointer.
    /// </summary>
    internal static unsafe object ViewDraftingProxy_DBViewAnonDrafting_Creator(DBViewAnonDrafting* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new Autodesk.Revit.Proxy.DB.ViewDraftingProxy(pNativeObj, owned);
    }

    internal static unsafe void ConvertViewportToNative(Autodesk.Revit.Proxy.DB.ViewportProxy managedObj, Viewport** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam == null)
            {
            }
            else if (convParam.Option == ManagedProxyToNativeOption.ReplaceWithNullPtr)
            {
                *(long*)nativeObj = 0L;
            }
            else
            {
                string fnName = "APIViewportProxyTypeConverter::ManagedToNative";
                throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(
                    new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Revit\\RevitDBAPI\\inc\\APIViewportProxyTypeConverter.h", 79, fnName),
                    convParam.ArgName,
                    convParam.ToString());
            }
        }
        else
        {
            *nativeObj = (Viewport*)managedObj.getNativeObjectAsViewport();
        }
    }

    /// <summary>
    /// Creates a ViewSheetProxy over a DBViewDrafting pointer, with owned passed through.
    /// </summary>
    internal static unsafe object ViewSheetProxy_DBViewDrafting_Creator(DBViewDrafting* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new Autodesk.Revit.Proxy.DB.ViewSheetProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Fills a PlanViewRange slot from a PlanViewRangeProxy.
    /// </summary>
    internal static unsafe void ConvertPlanViewRangeToNative(Autodesk.Revit.Proxy.DB.PlanViewRangeProxy managedObj, PlanViewRange** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam == null)
            {
            }
            else if (convParam.Option == ManagedProxyToNativeOption.ReplaceWithNullPtr)
            {
                *(long*)nativeObj = 0L;
            }
            else
            {
                string fnName = "APIPlanViewRangeProxyTypeConverter::ManagedToNative";
                throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(
                    new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APIPlanViewRangeProxyTypeConverter.h", 69, fnName),
                    convParam.ArgName,
                    convParam.ToString());
            }
        }
        else
        {
            *nativeObj = (PlanViewRange*)managedObj.getNativeObjectAsPlanViewRange();
        }
    }

    /// <summary>
    /// Creates a ViewPlanProxy over a DBViewPlan pointer.
    /// </summary>
    internal static unsafe object ViewPlanProxy_DBViewPlan_Creator(DBViewPlan* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new Autodesk.Revit.Proxy.DB.ViewPlanProxy(pNativeObj, owned);
    }

    internal static unsafe void ConvertImageTypeOptionsToNative(Autodesk.Revit.Proxy.DB.ImageTypeOptionsProxy managedObj, ImageTypeOptions** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam == null)
            {
            }
            else if (convParam.Option == ManagedProxyToNativeOption.ReplaceWithNullPtr)
            {
                *(long*)nativeObj = 0L;
            }
            else
            {
                string fnName = "APIImageTypeOptionsProxyTypeConverter::ManagedToNative";
                throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(
                    new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Essentials\\EssentialsDBAPI\\inc\\APIImageTypeOptionsProxyTypeConverter.h", 75, fnName),
                    convParam.ArgName,
                    convParam.ToString());
            }
        }
        else
        {
            *nativeObj = (ImageTypeOptions*)managedObj.getNativeObjectAsImageTypeOptions();
        }
    }

    /// <summary>
    /// Creates an ImageViewProxy over a DBViewRendering pointer.
    /// </summary>
    internal static unsafe object ImageViewProxy_DBViewRendering_Creator(DBViewRendering* pNativeObj, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned)
    {
        return new Autodesk.Revit.Proxy.DB.ImageViewProxy(pNativeObj, owned);
    }

    /// <summary>
    /// Reads the 32-bit value as an int and casts it back to uint, so the bits pass through
    /// unchanged. For example, 0xFF000000 reads as a negative int but reaches the constructor as
    /// 0xFF000000 again. A new ColorProxy is always assigned, so the result is never null.
    /// </summary>
    internal static unsafe void ConvertNativeToColor(uint* nativeObj, ref Autodesk.Revit.Proxy.DB.ColorProxy managedObj)
    {
        int colour = *(int*)nativeObj;
        managedObj = new Autodesk.Revit.Proxy.DB.ColorProxy((uint)colour);
    }

    /// <summary>
    /// The native side here is a 32-bit value rather than a pointer slot. A null proxy with
    /// ReplaceWithNullPtr therefore writes nothing and leaves the value unchanged, and only the
    /// other options throw. A non-null proxy writes the result of getAColor() as an int.
    /// </summary>
    internal static unsafe void ConvertColorToNative(Autodesk.Revit.Proxy.DB.ColorProxy managedObj, uint* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            // As in the pointer converters, a null convParam leaves the target value unchanged.
            if (convParam != null && convParam.Option != ManagedProxyToNativeOption.ReplaceWithNullPtr)
            {
                string fnName = "APIAColorProxyTypeConverter::ManagedToNative";
                throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(
                    new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("F:\\Ship_4_0\\2027_px64\\Source\\Foundation\\UtilityAPI\\Source\\APIAColorProxyTypeConverter.h", 40, fnName),
                    convParam.ArgName,
                    convParam.ToString());
            }
        }
        else
        {
            *(int*)nativeObj = (int)managedObj.getAColor();
        }
    }

    /// <summary>
    /// Follows the same pattern as ConvertNativeToCustomFieldData. A zero slot gives a null proxy.
    /// Otherwise the pointer moves into a ScheduleHeightsOnSheetProxy created with owned true, and
    /// the slot is cleared.
    /// </summary>
    internal static unsafe void ConvertNativeToScheduleHeightsOnSheet(NativeBlock059* nativeObj, ref Autodesk.Revit.Proxy.DB.ScheduleHeightsOnSheetProxy managedObj)
    {
        ulong handle = (ulong)(*(long*)nativeObj);
        if ((byte)(handle == 0ul ? 1 : 0) != 0)
        {
            managedObj = null;
        }
        else
        {
            // The pointer is copied out before the slot is zeroed, so the constructor receives the
            // original address.
            ScheduleHeightsOnSheet* nativePtr = (ScheduleHeightsOnSheet*)handle;
            *(long*)nativeObj = 0L;
            managedObj = new Autodesk.Revit.Proxy.DB.ScheduleHeightsOnSheetProxy(nativePtr, true);
        }
    }

    /// <summary>
    /// count counts 4-byte elements. The byte size count * 4 is computed once and passed to uui
    /// twice, once after each pointer, so count 3 gives 12 and count 0 gives 0.
    /// </summary>
    internal static unsafe void CopyUintBlock(void* toObj, void* fromObj, ulong count)
    {
        ulong countInBytes = count * 4ul;
        uui(toObj, countInBytes, fromObj, countInBytes);
    }

    /// <summary>
    /// Ignores both count and pointer, so calling it has no effect.
    /// </summary>
    internal static unsafe void NoOp(ulong count, void* pointer)
    {
    }

    /// <summary>
    /// Here nativeObj is the object pointer itself rather than a slot holding one, so the null test
    /// is on the pointer directly. The proxy is created with owned false, and nothing is written
    /// back to native memory.
    /// </summary>
    internal static unsafe void ConvertNativeToScheduleDefinition(ScheduleSchema* nativeObj, ref Autodesk.Revit.Proxy.DB.ScheduleDefinitionProxy managedObj)
    {
        if (nativeObj == null)
        {
            managedObj = null;
        }
        else
        {
            managedObj = new Autodesk.Revit.Proxy.DB.ScheduleDefinitionProxy(nativeObj, false);
        }
    }
}
