// Stands in for the STEP toolkit's base of every value and record of an early-bound schema.
using System.IO;

namespace EbInstanceModel
{
    public abstract class P21Base
    {
        /// <summary>A value the schema derives: written as "*".</summary>
        public bool IsDerived { get; set; }

        /// <summary>Writes the value (or, for a record, its keyword and attributes) in exchange-file form.</summary>
        public virtual void WriteToP21(StreamWriter p21File)
        {
        }
    }
}
