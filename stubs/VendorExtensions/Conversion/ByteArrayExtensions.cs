// Stand-in for the vendor's helper library: ByteArrayExtensions, bytes as hexadecimal text.
using System;

namespace Autodesk.Extensions.Conversion
{
    public static class ByteArrayExtensions
    {
        public static string ToHexString(this byte[] bytes) => Convert.ToHexString(bytes);
    }
}
