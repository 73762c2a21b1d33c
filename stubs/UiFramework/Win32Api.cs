// Stand-in for the CAD host's Win32 wrapper: Win32Api, the system calls the host's code makes.
using System;
using System.Runtime.InteropServices;

namespace W32;

public static unsafe class Win32Api
{
    /// <summary>Closes a system handle; false where there is no Win32 (nothing to close).</summary>
    public static bool CloseHandle(void* handle) => OperatingSystem.IsWindows() && NativeCloseHandle((IntPtr)handle);

    [DllImport("kernel32.dll", EntryPoint = "CloseHandle", SetLastError = true)]
    private static extern bool NativeCloseHandle(IntPtr handle);
}
