/*
 * Opaque native C++ struct with a 256-byte sequential layout and no fields.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 256)]
internal struct CEFHtmlViewBase
{
}
