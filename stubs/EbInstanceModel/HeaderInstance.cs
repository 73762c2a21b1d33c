// Stands in for the STEP toolkit's header record base.
using System.IO;

namespace EbInstanceModel
{
    public abstract class HeaderInstance
    {
        public abstract void WriteToP21(StreamWriter p21File);

        protected static string Text(STRING value)
        {
            return STRING.Quote(value == null ? "" : value.Value);
        }
    }
}
