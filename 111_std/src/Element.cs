/*
 * Opaque native C++ struct with a 216-byte sequential layout and no fields.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 216)]
internal struct Element
{
}
