// Stands in for the STEP toolkit's INTEGER simple type.
using System.Globalization;
using System.IO;

namespace EbInstanceModel
{
    public class INTEGER : BaseType
    {
        public int Value;

        public INTEGER() { }
        public INTEGER(int value) { Value = value; }

        public static implicit operator INTEGER(int value) { return new INTEGER(value); }
        public static implicit operator int(INTEGER value) { return value.Value; }

        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(Value.ToString(CultureInfo.InvariantCulture));
        }

        public override string ToString() { return Value.ToString(CultureInfo.InvariantCulture); }
    }
}
