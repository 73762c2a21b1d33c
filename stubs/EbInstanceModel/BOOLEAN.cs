// Stands in for the STEP toolkit's BOOLEAN simple type.
using System.IO;

namespace EbInstanceModel
{
    public class BOOLEAN : BaseType
    {
        public bool Value;

        public BOOLEAN() { }
        public BOOLEAN(bool value) { Value = value; }

        public static implicit operator BOOLEAN(bool value) { return new BOOLEAN(value); }
        public static implicit operator bool(BOOLEAN value) { return value.Value; }

        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(Value ? ".T." : ".F.");
        }

        public override string ToString() { return Value ? ".T." : ".F."; }
    }
}
