// Stand-in for the CAD host's data-model API: FormaRoadRegions, road outlines in plan grouped into regions (region i is loops regionStarts[i] up to regionStarts[i+1]).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FormaRoadRegions
    {
        public FormaRoadRegions(IList<IList<UV>> loops, IList<int> regionStarts)
        {
            Loops = new List<IList<UV>>(loops);
            RegionStarts = new List<int>(regionStarts);
        }

        public IList<IList<UV>> Loops { get; }
        public IList<int> RegionStarts { get; }
    }
}
