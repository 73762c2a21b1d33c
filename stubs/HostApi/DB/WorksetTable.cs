// Stand-in for the CAD host's data-model API: WorksetTable, the worksets of a workshared model.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class WorksetTable : APIObject
    {
        internal readonly Dictionary<int, Workset> m_worksets = new Dictionary<int, Workset>();

        public Workset GetWorkset(WorksetId id) => id != null && m_worksets.TryGetValue(id.IntegerValue, out Workset w) ? w : null;

        /// <summary>The stand-in's way to fill a model's worksets.</summary>
        public Workset Add(int id, string name) => m_worksets[id] = new Workset(new WorksetId(id), name);
    }
}
