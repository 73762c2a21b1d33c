// Stand-in for the CAD host's data-model API: TessellatedFace, one planar face (its outer loop of points) for the tessellated shape builder.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class TessellatedFace : APIObject
    {
        public TessellatedFace(IList<XYZ> outerLoopVertices, ElementId materialId)
        {
            Vertices = outerLoopVertices.ToList();
            MaterialId = materialId;
        }

        public IList<XYZ> Vertices { get; }

        public ElementId MaterialId { get; set; }
    }
}
