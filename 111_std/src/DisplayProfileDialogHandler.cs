/*
 * Opaque 32-byte native C++ object; Size pads past its single 8-byte field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct DisplayProfileDialogHandler
{
	private long _data;
}
