// Stand-in for the CAD host's internal geometry blob: the serialized bytes of one geometry object, held in native memory.
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.DB
{
    internal sealed class Blob
    {
        private readonly IntPtr m_data;
        private readonly int m_size;

        internal Blob(string id, byte[] bytes)
        {
            Id = id;
            m_size = bytes.Length;
            m_data = Marshal.AllocHGlobal(Math.Max(1, m_size));
            Marshal.Copy(bytes, 0, m_data, m_size);
        }

        ~Blob() => Marshal.FreeHGlobal(m_data);

        /// <summary>The hash code of the geometry object the blob was made from.</summary>
        internal string Id { get; }

        internal int GetBinaryDataSize() => m_size;

        internal IntPtr GetBinaryData() => m_data;
    }
}
