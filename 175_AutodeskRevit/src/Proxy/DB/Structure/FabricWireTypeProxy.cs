/*
 * Proxies a native FabricWireType as an element type, handing the pointer and owned flag straight
 * to ElementTypeProxy. Its Dispose override runs the empty, overridable ReleaseUnmanagedResources
 * hook first and then base disposal in a finally block, so the base release happens even if an
 * override of the hook throws.
 */
namespace Autodesk.Revit.Proxy.DB.Structure
{
    internal class FabricWireTypeProxy : ElementTypeProxy
    {
        internal unsafe FabricWireTypeProxy(global::FabricWireType* @object, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool owned) : base(@object, owned)
        {
        }

        internal virtual void ReleaseUnmanagedResources([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
        }

        protected override void Dispose([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseUnmanagedResources(true);
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    ReleaseUnmanagedResources(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
