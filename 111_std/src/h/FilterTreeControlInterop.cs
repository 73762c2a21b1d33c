/*
 * Opaque 264-byte native C++ object; Size reserves the bytes beyond its single 8-byte field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace h;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 264)]
internal struct FilterTreeControlInterop
{
	private long _data;
}
