// Stand-in for the CAD host's data-model API: FieldDomainPointsByXYZ, the points of an analysis primitive's domain.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Analysis
{
    public class FieldDomainPointsByXYZ : FieldDomainPoints
    {
        public FieldDomainPointsByXYZ(IList<XYZ> points) { Points = new List<XYZ>(points); }

        public IList<XYZ> Points { get; }

        public override int Count => Points.Count;
    }
}
