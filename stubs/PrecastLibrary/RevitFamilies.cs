// Stand-in for the precast library: RevitFamilies, the family files of a folder.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Jalranix.RPCA.FileIO
{
    public static class RevitFamilies
    {
        /// <summary>The family files (*.rfa) under the folder; none when it does not exist.</summary>
        public static List<RevitFamily> SynchroniseContent(string folder) =>
            Directory.Exists(folder)
                ? Directory.GetFiles(folder, "*.rfa", SearchOption.AllDirectories).Select(f => new RevitFamily { Name = Path.GetFileNameWithoutExtension(f), Path = f }).ToList()
                : new List<RevitFamily>();
    }
}
