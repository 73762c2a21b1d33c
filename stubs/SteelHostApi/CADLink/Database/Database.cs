// Stand-in for the steel host's managed API: a CAD database model objects can be written to (the drawing's, or a temporary one a block is built in).
using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.AdvanceSteel.CADLink.Database
{
    public class Database
    {
        public List<FilerObject> Objects { get; } = new List<FilerObject>();

        /// <summary>Named handle-to-text maps kept in the drawing.</summary>
        internal Dictionary<string, Dictionary<long, string>> ExternMaps { get; } = new Dictionary<string, Dictionary<long, string>>();

        public static Database CreateDatabase(bool buildDefaultDrawing, bool noDocument) => new Database();
    }
}
