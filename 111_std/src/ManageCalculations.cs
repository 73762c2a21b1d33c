/*
 * Opaque native C++ struct with a 56-byte sequential layout and no fields.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 56)]
internal struct ManageCalculations
{
}
