/*
 * Defines an eight-byte native-layout struct whose only method, dwh, passes the instance pointer
 * on to Module1.czm.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct AString
{
	private long value;

	[SpecialName]
	public static unsafe void dwh(AString* instance)
	{
		Module1.czm(instance);
	}
}
