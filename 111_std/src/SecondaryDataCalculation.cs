/*
 * Opaque 128-byte native C++ value marked as an unsafe buffer; Size pads past its one long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 128)]
[UnsafeValueType]
internal partial struct SecondaryDataCalculation
{
	private long _data;
}
