/*
 * Opaque native C++ struct with a 48-byte sequential layout and no fields.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 48)]
internal struct ElementParameterFilter
{
}
