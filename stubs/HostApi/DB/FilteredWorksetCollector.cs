// Stand-in for the CAD host's data-model API: FilteredWorksetCollector, the worksets of a document that pass the filters.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FilteredWorksetCollector : IEnumerable<Workset>
    {
        private IEnumerable<Workset> m_worksets;

        public FilteredWorksetCollector(Document document) => m_worksets = document.GetWorksetTable().m_worksets.Values;

        /// <summary>
        /// This stub accepts only a kind filter, unlike the host's collector, which takes any
        /// workset filter.
        /// </summary>
        public FilteredWorksetCollector WherePasses(WorksetKindFilter filter)
        {
            m_worksets = m_worksets.Where(w => w.Kind == filter.WorksetKind).ToList();
            return this;
        }

        public FilteredWorksetCollector OfKind(WorksetKind worksetKind) => WherePasses(new WorksetKindFilter(worksetKind));

        public IEnumerator<Workset> GetEnumerator() => m_worksets.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
