/*
 * Wraps an 8-byte opaque native value. Copying and releasing it are done by native routines, which
 * read the handle's address as a NativeBoxData pointer.
 */
using System.Runtime.InteropServices;
namespace APIUnmanagedBoxes
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal unsafe struct NativeBoxHandle
    {
        private long m_data;

        public static void CopyFrom(NativeBoxHandle* value, NativeBoxHandle* source)
        {
            if (value != null)
            {
                // The copy is skipped when the destination is null; the source is passed on
                // without being checked.
                Module1.movCopyCreate((NativeBoxData*)value, (NativeBoxData*)source);
            }
        }

        public static void ReleaseNative(NativeBoxHandle* value)
        {
            // The handle is reinterpreted in place, so the 8-byte size must match what the native
            // side expects.
            Module1.movCopy((NativeBoxData*)value);
        }
    }

}
