// Stand-in for the steel host's managed API: an open drawing (its database, the CAD database objects are written to, side databases registered with it).
using System;
using System.Collections.Generic;

namespace Autodesk.AdvanceSteel.DocumentManagement
{
    public class ASDocument : IDisposable
    {
        private readonly List<CADLink.Database.Database> m_registered = new List<CADLink.Database.Database>();

        public ASDocument() => CurrentDatabase.CADDatabase = CurrentCADDatabase;

        public OpenDatabase CurrentDatabase { get; set; } = new OpenDatabase();

        /// <summary>The databases opened on the drawing (side databases beside its own).</summary>
        public List<OpenDatabase> Databases { get; } = new List<OpenDatabase>();

        /// <summary>The database model objects are written to (the drawing's own unless swapped).</summary>
        public CADLink.Database.Database CurrentCADDatabase { get; set; } = CADLink.Database.Database.CreateDatabase(true, false);

        public OpenDatabase registerDatabase(CADLink.Database.Database database)
        {
            m_registered.Add(database);
            return new OpenDatabase();
        }

        public void Dispose()
        {
        }
    }
}
