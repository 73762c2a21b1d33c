/*
 * Gives a native C++ type an opaque, eight-byte managed layout.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ClicUIWrapper
{
    private long data;
}
