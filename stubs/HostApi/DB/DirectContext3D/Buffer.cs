// Stand-in for the CAD host's direct 3D drawing API: Buffer, the storage that vertex and index buffers share: written through streams while mapped.
namespace Autodesk.Revit.DB.DirectContext3D
{
    public abstract class Buffer<T> : APIObject
    {
        private readonly T[] m_data;
        private bool m_valid = true;
        private int m_mapped = -1, m_written;
        private System.Runtime.InteropServices.GCHandle m_pin;

        protected Buffer(int size) => m_data = new T[size];

        public bool IsValid() => m_valid;

        public void Map(int size)
        {
            if (size > m_data.Length)
            {
                throw new Exceptions.ArgumentOutOfRangeException(new Exceptions.FunctionId(), "size");
            }

            m_mapped = size;
            m_written = 0;
            if (!m_pin.IsAllocated)
                m_pin = System.Runtime.InteropServices.GCHandle.Alloc(m_data, System.Runtime.InteropServices.GCHandleType.Pinned);
        }

        /// <summary>Where the mapped buffer can be written directly (it stays pinned until Unmap).</summary>
        public System.IntPtr GetMappedHandle() => m_mapped < 0 ? System.IntPtr.Zero : m_pin.AddrOfPinnedObject();

        /// <summary>The buffer's contents.</summary>
        public T[] GetData() => (T[])m_data.Clone();

        public void Unmap()
        {
            m_mapped = -1;
            if (m_pin.IsAllocated)
                m_pin.Free();
        }

        internal void Write(params T[] values)
        {
            if (m_mapped < 0 || m_written + values.Length > m_mapped)
            {
                throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "The buffer is not mapped, or its mapped part is full.");
            }

            values.CopyTo(m_data, m_written);
            m_written += values.Length;
        }

        protected override void Dispose(bool disposing) => m_valid = false;
    }
}
