/*
 * Gives this native C++ type an opaque eight-byte layout, the same size as ClicUIWrapper.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ClicUIWrapperBase
{
    private long data;
}
