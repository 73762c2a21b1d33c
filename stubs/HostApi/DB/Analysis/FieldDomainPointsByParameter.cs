// Stand-in for the CAD host's data-model API: FieldDomainPointsByParameter, the points of an analysis primitive's domain.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Analysis
{
    public class FieldDomainPointsByParameter : FieldDomainPoints
    {
        public FieldDomainPointsByParameter(IList<double> points) { Points = new List<double>(points); }

        public IList<double> Points { get; }

        public override int Count => Points.Count;
    }
}
