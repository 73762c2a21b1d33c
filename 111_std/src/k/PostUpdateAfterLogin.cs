/*
 * Opaque 16-byte native C++ object: one 8-byte field plus 8 bytes of padding from Size.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace k;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct PostUpdateAfterLogin
{
	private long _data;
}
