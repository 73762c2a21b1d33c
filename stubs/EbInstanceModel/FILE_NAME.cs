// Stands in for the STEP toolkit's FILE_NAME header record.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace EbInstanceModel
{
    public class FILE_NAME : HeaderInstance
    {
        public STRING NAME = new STRING("");
        public STRING TIME_STAMP = new STRING("");
        public List<STRING> AUTHOR = new List<STRING>();
        public List<STRING> ORGANIZATION = new List<STRING>();
        public STRING PREPROCESSOR_VERSION = new STRING("");
        public STRING ORIGINATING_SYSTEM = new STRING("");
        public STRING AUTHORIZATION = new STRING("");

        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write("FILE_NAME(" + Text(NAME) + "," + Text(TIME_STAMP) + ",(" + string.Join(",", AUTHOR.Select(Text)) + "),("
                + string.Join(",", ORGANIZATION.Select(Text)) + ")," + Text(PREPROCESSOR_VERSION) + "," + Text(ORIGINATING_SYSTEM) + "," + Text(AUTHORIZATION) + ");");
        }
    }
}
