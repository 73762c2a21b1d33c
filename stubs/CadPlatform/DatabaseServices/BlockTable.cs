// Stand-in for the CAD platform's data-model API: the block definitions of a drawing, by name.
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public class BlockTable : DBObject
    {
        private readonly Dictionary<string, BlockTableRecord> m_records = new Dictionary<string, BlockTableRecord>(StringComparer.OrdinalIgnoreCase);

        public bool Has(string name) => m_records.ContainsKey(name);

        public ObjectId this[string name] => m_records[name].ObjectId;

        public ObjectId Add(BlockTableRecord record)
        {
            record.Database = Database;
            m_records[record.Name] = record;
            return record.ObjectId;
        }
    }
}
