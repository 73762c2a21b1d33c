/*
 * Lends native code a fixed byte buffer through an idsdk_string. A pinned managed array is
 * allocated, and its address and length are written into the struct. After the native call, the
 * bytes are read back as a UTF-8 string cut at the first zero byte. Dispose unpins the array, so
 * any native call that uses the struct must happen before it.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Autodesk.IDSDK
{
    sealed class FixedBufferByteArray : IDisposable
    {
        readonly GCHandle _gcHandle;

        public FixedBufferByteArray(int size)
        {
            // A zero or negative size is rejected before anything is allocated or pinned.
            if (size < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(size));
            }

            ByteArray = new byte[size];
            // Pinning keeps the array at a fixed address, which Buffer hands to native code; the
            // pin lasts until Dispose.
            _gcHandle = GCHandle.Alloc(ByteArray, GCHandleType.Pinned);
        }

        public unsafe byte* Buffer => (byte*)_gcHandle.AddrOfPinnedObject();

        public byte[] ByteArray { get; }

        public void Dispose() => _gcHandle.Free();
    }

    sealed class IdSdkStringFixedBufferInitializer : IDisposable
    {
        readonly FixedBufferByteArray _fixedBufferbyteArray;

        private byte[] ByteArray => _fixedBufferbyteArray.ByteArray;

        public string Value
        {
            get { return ConvertNullTerminatedByteArrayToString(ByteArray); }
        }

        public unsafe IdSdkStringFixedBufferInitializer(ref idsdk_string idSdkString, int size)
        {
            _fixedBufferbyteArray = new FixedBufferByteArray(size);
            idSdkString.buffer_size = size;
            idSdkString.buffer = _fixedBufferbyteArray.Buffer;
        }

        public void Dispose() => _fixedBufferbyteArray.Dispose();

        private static string ConvertNullTerminatedByteArrayToString(byte[] byteArray)
        {
            // Decodes every byte, then cuts at the first NUL: bytes 'a', 'b', 0, 0 give "ab". If
            // there is no zero byte, the whole decoded array is returned.
            string rgstrValue = Encoding.UTF8.GetString(byteArray);
            int index = rgstrValue.IndexOf('\0');
            if (index >= 0)
                rgstrValue = rgstrValue.Remove(index);
            return rgstrValue;
        }
    }
}
