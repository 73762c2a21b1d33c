// Stands in for the STEP toolkit's STRING simple type.
using System.IO;
using System.Text;

namespace EbInstanceModel
{
    public class STRING : BaseType
    {
        public string Value;

        public STRING() { }
        public STRING(string value) { Value = value; }

        public static implicit operator STRING(string value) { return new STRING(value); }
        public static implicit operator string(STRING value) { return value == null ? null : value.Value; }

        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(Quote(Value));
        }

        /// <summary>Exchange-file string: quotes and backslashes doubled, other than printable ASCII as \X2\hhhh\X0\.</summary>
        public static string Quote(string value)
        {
            var sb = new StringBuilder("'");
            foreach (char c in value ?? "")
            {
                if (c == '\'') sb.Append("''");
                else if (c == '\\') sb.Append("\\\\");
                else if (c >= 32 && c < 127) sb.Append(c);
                else sb.Append("\\X2\\").Append(((int)c).ToString("X4")).Append("\\X0\\");
            }
            return sb.Append('\'').ToString();
        }

        public override string ToString() { return Value; }
    }
}
