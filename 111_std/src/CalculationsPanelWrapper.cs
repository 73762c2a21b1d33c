/*
 * Opaque native C++ struct with an 88-byte sequential layout and no fields.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 88)]
internal struct CalculationsPanelWrapper
{
}
