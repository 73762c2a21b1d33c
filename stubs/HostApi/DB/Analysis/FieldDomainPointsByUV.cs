// Stand-in for the CAD host's data-model API: FieldDomainPointsByUV, the points of an analysis primitive's domain.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Analysis
{
    public class FieldDomainPointsByUV : FieldDomainPoints
    {
        public FieldDomainPointsByUV(IList<UV> points) { Points = new List<UV>(points); }

        public IList<UV> Points { get; }

        public override int Count => Points.Count;
    }
}
