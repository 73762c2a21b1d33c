using System;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>
    /// The base of the host-side UI objects: each is valid from its creation until it is disposed. The
    /// address the native glue knows it by is a handle to it.
    /// </summary>
    public class UIProxy : IDisposable
    {
        private bool m_disposed;
        private GCHandle m_handle;

        public bool IsValidObject => !m_disposed;

        /// <summary>The address native glue holds for this object.</summary>
        public unsafe void* getNativeObject()
        {
            if (!m_handle.IsAllocated) m_handle = GCHandle.Alloc(this, GCHandleType.Weak);
            return (void*)GCHandle.ToIntPtr(m_handle);
        }

        /// <summary>The object at an address handed out by <see cref="getNativeObject"/>.</summary>
        public static unsafe T FromNative<T>(void* native) where T : UIProxy => native == null ? null : GCHandle.FromIntPtr((nint)native).Target as T;

        /// <summary>A Guid written as a string, in the usual form or as the eleven comma-separated hex fields of its parts.</summary>
        protected static Guid ParseGuid(string text)
        {
            if (Guid.TryParse(text, out Guid guid)) return guid;
            ulong[] p = Array.ConvertAll(text.Split(','), field => Convert.ToUInt64(field.Trim(), 16));
            return new Guid((uint)p[0], (ushort)p[1], (ushort)p[2], (byte)p[3], (byte)p[4], (byte)p[5], (byte)p[6], (byte)p[7], (byte)p[8], (byte)p[9], (byte)p[10]);
        }

        public void Dispose()
        {
            m_disposed = true;
            if (m_handle.IsAllocated) m_handle.Free();
        }
    }
}
