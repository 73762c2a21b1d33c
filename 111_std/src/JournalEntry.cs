/*
 * Opaque native C++ struct of 24 bytes, nesting an empty public 40-byte Builder struct that is not
 * CLS-compliant.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct JournalEntry
{
    [NativeCppClass]
    [CLSCompliant(false)]
	[StructLayout(LayoutKind.Sequential, Size = 40)]
	public struct Builder
	{
	}
}
