/*
 * A 16-byte layout for a native exception pointer, released only by the native destroy routine.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;
namespace std
{
    /// <summary>
    /// Size pads the struct to 16 bytes, beyond its one 8-byte field.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal unsafe struct exception_ptr
    {
        private long m_data;

        public static void Destroy(global::std.exception_ptr* pointer)
        {
            global::Module1.__ExceptionPtrDestroy(pointer);
        }
    }
}
