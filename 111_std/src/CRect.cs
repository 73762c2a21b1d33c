/*
 * Opaque 16-byte native C++ struct, marked as an unsafe value type, without fields.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct CRect
{
}
