// Stand-in for the CAD host's native core compiled into part 016: the native functions its converters call, on a small tracked heap.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    private static readonly HashSet<nint> s_live = new();

    /// <summary>operator new: a zeroed block that stays live until <see cref="delete"/>.</summary>
    internal static void* @new(ulong size)
    {
        void* p = NativeMemory.AllocZeroed((nuint)Math.Max(size, 1UL));
        lock (s_live) s_live.Add((nint)p);
        return p;
    }

    /// <summary>Sized operator delete; freeing a block that is not live is a heap fault.</summary>
    internal static void delete(void* p, ulong size)
    {
        if (p == null) return;
        lock (s_live)
            if (!s_live.Remove((nint)p)) throw new InvalidOperationException("Heap fault: the block is not live.");
        NativeMemory.Free(p);
    }

    internal static bool isLive(void* p)
    {
        lock (s_live) return p != null && s_live.Contains((nint)p);
    }

    /// <summary>The unsized operator delete.</summary>
    internal static void vhx(void* p) => delete(p, 0);

    /// <summary>memcpy_s.</summary>
    internal static void uui(void* to, ulong toSize, void* from, ulong count) => Buffer.MemoryCopy(from, to, toSize, count);

    /// <summary>A folder item's info to its proxy, which views the native value without owning it.</summary>
    internal static void qap(FolderItemInfo* nativeObj, ref Autodesk.Revit.Proxy.DB.FolderItemInfoProxy managedObj)
    {
        managedObj = nativeObj == null ? null : new Autodesk.Revit.Proxy.DB.FolderItemInfoProxy(nativeObj, false);
    }

    /// <summary>A native custom-field properties handle to the managed server it holds (a GCHandle; 0 for none).</summary>
    internal static void qci(long handle, ref Autodesk.Revit.Proxy.DB.ICustomFieldPropertiesBase managedObj)
    {
        managedObj = handle == 0L ? null : (Autodesk.Revit.Proxy.DB.ICustomFieldPropertiesBase)GCHandle.FromIntPtr((nint)handle).Target;
    }

    // Destructors of the native values the Free* helpers release: these opaque stand-ins hold nothing to tear down.
    internal static void vgz(FolderItemInfo* p) { }
    internal static void vhf(CurveByPointsUtils* p) { }
    internal static void xei(ScheduleItem* p) { }
    internal static void vhy(CustomFieldData* p) { }
    internal static void vhz(CustomFieldInformation* p) { }
    internal static void via(CustomFieldNecessaryData* p) { }
    internal static void vib(CustomFieldValue* p) { }
    internal static void vic(CustomFieldOneRowData* p) { }
    internal static void vid(CustomFieldGraphics* p) { }
}
