/*
 * Builds a deterministic name-based GUID of version 5. It hashes the namespace bytes followed by
 * the UTF-8 name with SHA-1, keeps the first 16 hash bytes and stamps the version and variant
 * bits. The same namespace and name always give the same Guid.
 */
using System.Security.Cryptography;
using System.Text;

namespace GenerativeDesignServer.Util;

public static class GuidUtil
{
    private const int Version = 5;

    public static Guid Create(Guid namespaceId, string name)
    {
        var nameBytes = Encoding.UTF8.GetBytes(name);
        var namespaceBytes = namespaceId.ToByteArray();
        // Guid.ToByteArray stores the first three fields little-endian; swapping puts them in
        // big-endian order for hashing, and the second swap reverses this before new Guid.
        SwapByteOrder(namespaceBytes);

        var buf = new byte[16];

        using (var algorithm = SHA1.Create())
        {
            _ = algorithm.TransformBlock(namespaceBytes, 0, namespaceBytes.Length, null, 0);
            _ = algorithm.TransformFinalBlock(nameBytes, 0, nameBytes.Length);
            Array.Copy(algorithm.Hash!, 0, buf, 0, 16);
        }

        // The top four bits of byte 6 become the version, 5.
        buf[6] = (byte)((buf[6] & 0x0f) | ((Version & 0x0f) << 4));
        // The top two bits of byte 8 become binary 10, the standard variant.
        buf[8] = (byte)((buf[8] & 0x3f) | (2 << 6));

        SwapByteOrder(buf);

        return new Guid(buf);
    }

    internal static void SwapByteOrder(byte[] guid)
    {
        (guid[0], guid[3]) = (guid[3], guid[0]);
        (guid[1], guid[2]) = (guid[2], guid[1]);
        (guid[4], guid[5]) = (guid[5], guid[4]);
        (guid[6], guid[7]) = (guid[7], guid[6]);
    }
}
