// Stand-in for the CAD host's data-model API: IntersectionResultArray, the points where geometry meets.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class IntersectionResultArray : APIObject, IEnumerable<IntersectionResult>
    {
        private readonly List<IntersectionResult> m_results = new List<IntersectionResult>();

        public int Size => m_results.Count;

        public bool IsEmpty => m_results.Count == 0;

        public IntersectionResult this[int index] => m_results[index];

        public void Append(IntersectionResult result) => m_results.Add(result);

        public IEnumerator<IntersectionResult> GetEnumerator() => m_results.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
