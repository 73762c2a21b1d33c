/*
 * Opaque 472-byte native C++ struct, marked as an unsafe value type, without fields.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 472)]
internal struct CFrameWnd
{
}
