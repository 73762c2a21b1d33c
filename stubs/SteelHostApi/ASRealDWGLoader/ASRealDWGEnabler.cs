// Stand-in for the steel host's drawing loader: runs the drawing engine for a process without the CAD host (current database, undo marks).
using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADLink.Database;

namespace Autodesk.AdvanceSteel.ASRealDWGLoader
{
    public class ASRealDWGEnabler : System.IDisposable
    {
        private readonly Dictionary<Database, int> m_undoMarks = new Dictionary<Database, int>();

        public ASRealDWGEnabler(Database defaultDb) => CurrentDatabase = defaultDb;

        public Database CurrentDatabase { get; private set; }

        public void SetCurrentDatabase(Database db) => CurrentDatabase = db;

        /// <summary>Undo is always recorded here.</summary>
        public bool EnableUndo(Database db) => true;

        /// <summary>Opens an undo segment of the database.</summary>
        public bool MarkUndoStart(Database db)
        {
            m_undoMarks[db] = m_undoMarks.TryGetValue(db, out int n) ? n + 1 : 1;
            return true;
        }

        public bool MarkUndoEnd(Database db) => true;

        /// <summary>Undoes the last segments (the drawing keeps no history here: only the marks are dropped).</summary>
        public bool Undo(Database db, int steps)
        {
            if (!m_undoMarks.TryGetValue(db, out int n) || n < steps) return false;
            m_undoMarks[db] = n - steps;
            return true;
        }

        public void Dispose()
        {
        }
    }
}
