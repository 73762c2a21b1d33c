/*
 * Opaque native C++ struct with a 32-byte sequential layout and no fields.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct APIStartupCompleted
{
}
