// Stand-in for the CAD host's data-model API: RebarShapeVertex, a bend of a shape made of segments, with its constraints.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Structure
{
    public class RebarShapeVertex : APIObject
    {
        public IList<RebarShapeConstraint> Constraints { get; } = new List<RebarShapeConstraint>();

        public IList<RebarShapeConstraint> GetConstraints() => new List<RebarShapeConstraint>(Constraints);
    }
}
