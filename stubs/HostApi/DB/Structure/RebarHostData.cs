// Stand-in for the CAD host's data-model API: RebarHostData, what rebars a host holds and which hosts touch it.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Structure
{
    public class RebarHostData : APIObject
    {
        /// <summary>The hosts joined to the host; the stand-in's models join no hosts.</summary>
        public static ISet<ElementId> GetRebarHostDirectNeighbors(Element host) => new HashSet<ElementId>();
    }
}
