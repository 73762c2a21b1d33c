using System;
using System.Linq;

namespace Autodesk.AECDM.DataTransmitter.Abstractions
{
    /// <summary>
    /// Represents a binary buffer with size and maximum size constraints.
    /// </summary>
    /// <remarks>
    /// Use the static NewBlob factory methods to create instances. Direct construction is not supported.
    /// </remarks>
    public struct Blob
    {
        private byte[] _buf;

        private int _maxSize;

        /// <summary>
        /// Initializes a new instance of the <see cref="Blob"/> struct.
        /// </summary>
        /// <param name="id">The unique identifier for this Blob.</param>
        /// <param name="data">Initial buffer content.</param>
        private Blob(Guid id, byte[] data)
        {
            // Id is assigned before the size check, so the constructor fails only for oversized
            // data and never for a missing Id.
            Id = id;

            _buf = data;
            // Size starts at the full length of the data, so the initial bytes count as written
            // and Write appends after them.
            Size = data.Length;

            if (data.Length > int.MaxValue)
            {
                throw new ArgumentException("Attempting to create a Blob that exceeds indexing bounds");
            }

            // The cap is at least the initial length, so a blob built from data larger than the
            // default limit still satisfies Size <= MaxSize.
            _maxSize = Math.Max(data.Length, BinaryStorageSettings.Default.MaxBlobSize);
        }

        /// <summary>
        /// Creates a new <see cref="Blob"/> with a new unique identifier and the provided data.
        /// </summary>
        /// <param name="data">Initial buffer content. If null, an empty buffer is used.</param>
        /// <returns>A new <see cref="Blob"/> instance.</returns>
        public static Blob NewBlob(byte[] data = null) => new Blob(Guid.NewGuid(), data ?? Array.Empty<byte>());

        /// <summary>
        /// Creates a new <see cref="Blob"/> with the specified identifier and the provided data.
        /// </summary>
        /// <param name="id">The unique identifier to assign to the new Blob.</param>
        /// <param name="data">Initial buffer content. If null, an empty buffer is used.</param>
        /// <returns>A new <see cref="Blob"/> instance.</returns>
        public static Blob NewBlob(Guid id, byte[] data) => new Blob(id, data ?? Array.Empty<byte>());


        /// <summary>
        /// Unique identifier for this Blob.
        /// </summary>
        public Guid Id { get; }

        private int MaxSize
        {
            get => _maxSize;

            set
            {
                // Keeps the invariant Size <= MaxSize; shrinking below the written bytes would
                // drop valid data.
                if (value < Size)
                {
                    throw new InvalidOperationException("MaxSize cannot be less than current size.");
                }

                _maxSize = value;

                // Truncating to the new cap is safe because the check above guarantees no written
                // byte lies beyond it.
                if (_buf.Length > _maxSize)
                {
                    Array.Resize(ref _buf, _maxSize);
                }
            }
        }

        /// <summary>
        /// Current number of bytes written into the buffer.
        /// </summary>
        public int Size { get; private set; }

        /// <summary>
        /// Direct access to the underlying buffer. Use <see cref="Size"/> to know how many bytes are valid.
        /// </summary>
        public byte[] Buffer => _buf;


        /// <summary>
        /// Writes the given bytes buffer to the underlying buffer.
        /// </summary>
        /// <param name="bytes"></param>
        public void Write(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
            {
                throw new ArgumentException("Buffer cannot be null or empty.", nameof(bytes));
            }

            // The sum is done in long so that two large ints cannot wrap negative and slip past
            // the check.
            if (Size + (long)bytes.Length > int.MaxValue)
            {
                throw new InvalidOperationException("Blob size exceeds maximum allowed size.");
            }

            // updating Size to Size + bytes.Length after this next check would overflow the buffer from our invariants, so resize it if needed
            // Check if the buffer needs to be resized and make it an awful lot bigger than we need to otherwise
            if (Size + bytes.Length >= Buffer.Length)
            {
                // Grows to double the old length plus the new bytes, capped by MaxSize but never
                // below the exact need; e.g. Size 100, Buffer 100, adding 50 gives max(150,
                // min(250, MaxSize)).
                Array.Resize(ref _buf, Math.Max(Size + bytes.Length, Math.Min(2 * Buffer.Length + bytes.Length, MaxSize)));
            }

            // Copies into the valid region only after any resize, so Size stays a count of the
            // leading valid bytes.
            Array.Copy(bytes, 0, _buf, Size, bytes.Length);
            Size += bytes.Length;
        }
    }
}
