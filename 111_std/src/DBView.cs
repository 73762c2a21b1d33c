/*
 * Opaque 1064-byte native C++ struct, marked as an unsafe value type, without fields.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[StructLayout(LayoutKind.Sequential, Size = 1064)]
[UnsafeValueType]
[NativeCppClass]
internal struct DBView
{
}
