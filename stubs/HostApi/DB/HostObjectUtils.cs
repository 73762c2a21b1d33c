// Stand-in for the CAD host's data-model API: HostObjectUtils, the faces of host elements.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class HostObjectUtils
    {
        /// <summary>References to the faces of the element's solids that face up.</summary>
        public static IList<Reference> GetTopFaces(HostObject hostObject)
        {
            var geometry = hostObject.get_Geometry(new Options());
            if (geometry == null)
                return new List<Reference>();
            return geometry.OfType<Solid>().SelectMany(s => s.Faces.Cast<Face>())
                .Where(f => f.Reference != null && f.ComputeNormal(null).Z > 1e-9).Select(f => f.Reference).ToList();
        }
    }
}
