/*
 * Opaque native C++ struct with a 2-byte sequential layout and no fields.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 2)]
internal struct GRepCacheSiftLayer
{
}
