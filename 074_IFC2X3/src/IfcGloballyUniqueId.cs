using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcGloballyUniqueId: a string written quoted.
    /// </summary>
    public class IfcGloballyUniqueId : STRING
    {
        public IfcGloballyUniqueId()
        {
        }

        public IfcGloballyUniqueId(string value)
        {
            this.Value = value;
        }

        public static implicit operator IfcGloballyUniqueId(string value)
        {
            return new IfcGloballyUniqueId(value);
        }
        private const string Digits = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz_$";

        /// <summary>
        /// A new identifier from a random GUID.
        /// </summary>
        public static IfcGloballyUniqueId NewGuid()
        {
            return ConvertToIfcGuid(System.Guid.NewGuid());
        }

        /// <summary>
        /// The 22-character compressed form of a GUID: its 128 bits as 6 bits a character (the first holds 2 bits).
        /// </summary>
        public static IfcGloballyUniqueId ConvertToIfcGuid(System.Guid guid)
        {
            byte[] b = guid.ToByteArray();
            // Big-endian byte order of the textual GUID.
            byte[] be = { b[3], b[2], b[1], b[0], b[5], b[4], b[7], b[6], b[8], b[9], b[10], b[11], b[12], b[13], b[14], b[15] };
            System.Numerics.BigInteger n = new System.Numerics.BigInteger(be, true, true);
            char[] text = new char[22];
            for (int i = 21; i >= 0; i--)
            {
                text[i] = Digits[(int)(n % 64)];
                n /= 64;
            }
            return new IfcGloballyUniqueId(new string(text));
        }

        /// <summary>
        /// The GUID of a 22-character compressed identifier.
        /// </summary>
        public static System.Guid ConvertToGuid(string ifcGuid)
        {
            System.Numerics.BigInteger n = 0;
            foreach (char c in ifcGuid)
                n = n * 64 + Digits.IndexOf(c);
            byte[] be = new byte[16];
            byte[] raw = n.ToByteArray(true, true);
            System.Array.Copy(raw, 0, be, 16 - raw.Length, raw.Length);
            byte[] b = { be[3], be[2], be[1], be[0], be[5], be[4], be[7], be[6], be[8], be[9], be[10], be[11], be[12], be[13], be[14], be[15] };
            return new System.Guid(b);
        }
    }
}
