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

        /// <summary>The native database this object wraps (itself here): two wrappers of one database compare equal.</summary>
        public object Internal => this;

        /// <summary>True once the database was read completely and its file closed.</summary>
        public bool InputClosed { get; private set; }

        public void CloseInput(bool closeFile) => InputClosed = true;

        /// <summary>The file the database was opened from or saved to; null for a new one.</summary>
        public string FileName { get; private set; }

        /// <summary>Opens the drawing file (the stand-in keeps no drawing content: an existing file opens empty).</summary>
        public bool Open(string path)
        {
            if (!System.IO.File.Exists(path)) return false;
            FileName = path;
            return true;
        }

        /// <summary>True once the database was saved (the stand-in writes no drawing file).</summary>
        public bool Saved { get; private set; }

        public void Save() => Saved = true;

        /// <summary>Releases the database's objects.</summary>
        public void ReleaseDatabase() => Objects.Clear();
    }
}
