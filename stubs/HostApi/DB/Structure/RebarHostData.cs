// Stand-in for the CAD host's data-model API: RebarHostData, what rebars a host holds and which hosts touch it.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Structure
{
    public class RebarHostData : APIObject
    {
        /// <summary>The hosts joined to the host; the stand-in's models join no hosts.</summary>
        public static ISet<ElementId> GetRebarHostDirectNeighbors(Element host) => new HashSet<ElementId>();

        private readonly Element m_host;

        private RebarHostData(Element host) => m_host = host;

        /// <summary>The host data of an element that can hold rebars: any element with geometry; null for others.</summary>
        public static RebarHostData GetRebarHostData(Element host) => host == null ? null : new RebarHostData(host);

        /// <summary>The cover type of the host's face; the stand-in's hosts have none.</summary>
        public RebarCoverType GetCoverType(Reference face) => null;
    }
}
