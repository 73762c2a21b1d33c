// Stands in for the STEP toolkit's BINARY simple type (written as "0" plus hex digits).
using System.IO;
using System.Text;

namespace EbInstanceModel
{
    public class BINARY : BaseType
    {
        public byte[] Value;

        public BINARY() { }
        public BINARY(byte[] value) { Value = value; }

        public override void WriteToP21(StreamWriter p21File)
        {
            var sb = new StringBuilder("\"0");
            foreach (byte b in Value ?? new byte[0]) sb.Append(b.ToString("X2"));
            p21File.Write(sb.Append('"').ToString());
        }
    }
}
