/*
 * Opaque native C++ struct with an 8-byte sequential layout and no fields.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CObject
{
}
