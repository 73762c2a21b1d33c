/*
 * Holds a native C++ type as an opaque 256-byte block, of which only the first eight bytes are
 * declared.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace m
{
    [StructLayout(LayoutKind.Sequential, Size = 256)]
    [NativeCppClass]
    internal struct FilterTreeControlInterop
    {
        private long data;
    }
}
