/*
 * Computes a content-based reference for binary data without keeping the bytes: either a SHA-256
 * digest of the data or a caller-supplied hash used as-is.
 */
using Autodesk.AECDM.ComponentProvider.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace Autodesk.AECDM.DataConverter
{
    /// <summary>
    /// In-memory binary store that returns hash of the data items as binary reference.
    /// </summary>
    internal sealed class BinaryHasher : IBinaryDataStore
    {
        /// <inheritdoc/>
        public BinaryReference StoreBytes(IReadOnlyList<byte> data, string alternateHash)
        {
            if (data == null || data.Count == 0)
            {
                throw new ArgumentException("Buffer cannot be null or empty.", nameof(data));
            }

            // A non-empty alternate hash skips hashing entirely and returns a reference whose two
            // numbers are both zero.
            if (!string.IsNullOrEmpty(alternateHash))
            {
                return new BinaryReference(alternateHash, 0u, 0u);
            }

            using (var hasher = SHA256.Create())
            {
                var hashBytes = hasher.ComputeHash(data.ToArray());
                // The digest becomes 64 lowercase hex characters, and the second number is the
                // last byte index: 10 bytes give 0 and 9.
                return new BinaryReference(
                    BitConverter.ToString(hashBytes).Replace("-", "").ToLowerInvariant(),
                    0u,
                    (uint)(data.Count - 1));
            }
        }
    }
}
