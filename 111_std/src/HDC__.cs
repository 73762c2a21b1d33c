/*
 * Maps a native C++ type onto an opaque four-byte managed layout.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct HDC__
{
    private int data;
}
