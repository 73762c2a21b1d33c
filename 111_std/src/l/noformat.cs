/*
 * Declares opaque value types marked as native C++ classes; each gets a fixed byte size from
 * StructLayout and exposes no usable fields.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IPropertyGridCreator
{
	private long nativeData;
}
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IPropertyGridPresenter
{
	private long nativeData;
}
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IPropertyGridView
{
	private long nativeData;
}
/// <summary>
/// The explicit Size of 80 sets this struct's byte size, well beyond its single 8-byte field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 80)]
[NativeCppClass]
internal struct PropertyGridInterop
{
	private long nativeData;
}
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PropertyGridInteropCreator
{
	private long nativeData;
}
namespace l
{
	/// <summary>
	/// Likewise, Size 264 alone sets this struct's byte size.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 264)]
	[NativeCppClass]
	internal struct FilterTreeControlInterop
	{
		private long nativeData;
	}
}
