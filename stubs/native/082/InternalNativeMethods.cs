// Stand-in for the CAD host's native core as part 082 calls it: InternalNativeMethods, the native constructors of the cloud-model objects.
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.DB;

/// <summary>
/// Each constructor makes the native object (here a handle to the values it was built from) and
/// wraps it in a proxy that owns it and frees it when disposed.
/// </summary>
internal static unsafe class InternalNativeMethods
{
    internal static ConnectionSettingsProxy ConnectionSettings_new_string_string_string(string urn, string url, string auth) =>
        new ConnectionSettingsProxy(Allocate(new[] { urn, url, auth }), true, Free);

    internal static ForgeDataConnectionProxy ForgeDataConnection_new() =>
        new ForgeDataConnectionProxy(Allocate(new object()), true, Free);

    internal static TritonMeshGeometryProxy TritonMeshGeometry_new_ElementId(ElementId elemId) =>
        new TritonMeshGeometryProxy(Allocate(elemId), true, Free);

    private static void* Allocate(object state) => (void*)GCHandle.ToIntPtr(GCHandle.Alloc(state));

    private static void Free(IntPtr native) => GCHandle.FromIntPtr(native).Free();
}
