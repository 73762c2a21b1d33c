/*
 * Opaque 216-byte native C++ struct, marked as an unsafe value type, without fields.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 216)]
internal struct AdColorTheme
{
}
