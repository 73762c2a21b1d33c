// Stand-in for the precast library: RevitFamily, a precast family file with its types.
using System.Collections.Generic;

namespace Jalranix.RPCA.FileIO
{
    public class RevitFamily
    {
        public string Name { get; set; }

        public string Path { get; set; }

        public List<string> Types { get; set; } = new List<string>();
    }
}
