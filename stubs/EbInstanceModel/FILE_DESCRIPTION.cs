// Stands in for the STEP toolkit's FILE_DESCRIPTION header record.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace EbInstanceModel
{
    public class FILE_DESCRIPTION : HeaderInstance
    {
        public List<STRING> DESCRIPTION = new List<STRING>();
        public STRING IMPLEMENTATION_LEVEL = new STRING("2;1");

        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write("FILE_DESCRIPTION((" + string.Join(",", DESCRIPTION.Select(Text)) + ")," + Text(IMPLEMENTATION_LEVEL) + ");");
        }
    }
}
