/*
 * Opaque native C++ struct of 24 bytes, nesting an empty 1944-byte ADPKeys struct.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct ADPKey
{
	[StructLayout(LayoutKind.Sequential, Size = 1944)]
	[NativeCppClass]
	internal struct ADPKeys
	{
	}

}
