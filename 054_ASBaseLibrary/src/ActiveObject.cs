using System;
using System.Runtime.InteropServices;

namespace ASBaseLibrary
{
    /// <summary>
    /// The running COM object registered under a ProgID (what Marshal.GetActiveObject did before
    /// .NET Core dropped it). Throws when no such object is running or COM is not available.
    /// </summary>
    internal static class ActiveObject
    {
        [DllImport("ole32.dll", CharSet = CharSet.Unicode, PreserveSig = false)]
        private static extern void CLSIDFromProgID(string progId, out Guid clsid);

        [DllImport("oleaut32.dll", PreserveSig = false)]
        private static extern void GetActiveObject(ref Guid clsid, IntPtr reserved, [MarshalAs(UnmanagedType.IUnknown)] out object obj);

        internal static object Get(string progId)
        {
            CLSIDFromProgID(progId, out Guid clsid);
            GetActiveObject(ref clsid, IntPtr.Zero, out object obj);
            return obj;
        }
    }
}
