// Stands in for the STEP toolkit's REAL simple type.
using System.Globalization;
using System.IO;

namespace EbInstanceModel
{
    public class REAL : BaseType
    {
        public double Value;

        public REAL() { }
        public REAL(double value) { Value = value; }

        public static implicit operator REAL(double value) { return new REAL(value); }
        public static implicit operator double(REAL value) { return value.Value; }

        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(Format(Value));
        }

        /// <summary>Exchange-file form of a real: always with a decimal point ("1.", "2.5", "1.E-05").</summary>
        public static string Format(double value)
        {
            string text = value.ToString("R", CultureInfo.InvariantCulture);
            int e = text.IndexOf('E');
            if (text.IndexOf('.') < 0)
                text = e < 0 ? text + "." : text.Substring(0, e) + "." + text.Substring(e);
            return text;
        }

        public override string ToString() { return Format(Value); }
    }
}
