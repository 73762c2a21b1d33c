/*
 * Opaque native C++ struct with a 40-byte sequential layout and no fields.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 40)]
internal struct ElementLogicalFilter
{
}
