// Stands in for the STEP toolkit's LOGICAL simple type (true, false or unknown).
using System.IO;

namespace EbInstanceModel
{
    public class LOGICAL : BaseType
    {
        /// <summary>Null is unknown.</summary>
        public bool? Value;

        public static readonly LOGICAL dbTrue = new LOGICAL(true);
        public static readonly LOGICAL dbFalse = new LOGICAL(false);
        public static readonly LOGICAL dbUnknown = new LOGICAL(null);

        public LOGICAL() { }
        public LOGICAL(bool? value) { Value = value; }

        public static implicit operator LOGICAL(bool value) { return new LOGICAL(value); }
        public static explicit operator bool(LOGICAL value) { return value.Value == true; }

        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(ToString());
        }

        public override string ToString() { return Value == null ? ".U." : Value.Value ? ".T." : ".F."; }
    }
}
