// Stands in for the STEP toolkit's FILE_SCHEMA header record.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace EbInstanceModel
{
    public class FILE_SCHEMA : HeaderInstance
    {
        public List<STRING> SCHEMA_IDENTIFIERS = new List<STRING>();

        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write("FILE_SCHEMA((" + string.Join(",", SCHEMA_IDENTIFIERS.Select(Text)) + "));");
        }
    }
}
