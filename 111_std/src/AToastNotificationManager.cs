/*
 * Opaque native C++ struct with a 96-byte sequential layout and no fields.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 96)]
internal struct AToastNotificationManager
{
}
