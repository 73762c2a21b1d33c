// Stand-in for the CAD host's data-model API: RebarSpliceUtils, the chains of spliced rebar sets.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Structure
{
    public static class RebarSpliceUtils
    {
        /// <summary>The sets spliced to each other, from the one whose start is free to the one whose end is free.</summary>
        public static IList<ElementId> GetSpliceChain(Rebar rebar)
        {
            Rebar first = rebar;
            var seen = new HashSet<ElementId> { rebar.Id };
            while (first.GetRebarSplice(0) is RebarSplice s && first.Document.GetElement(s.ConnectedRebarId) is Rebar previous && seen.Add(previous.Id))
                first = previous;

            var chain = new List<ElementId> { first.Id };
            for (Rebar r = first; r.GetRebarSplice(1) is RebarSplice s && r.Document.GetElement(s.ConnectedRebarId) is Rebar next && !chain.Contains(next.Id); r = next)
                chain.Add(next.Id);
            return chain;
        }

        /// <summary>The stand-in's documents hold no tags or dimensions of rebars, so there is nothing to move.</summary>
        public static void TransferAnnotationsBetweenRebars(Document document, IList<ElementId> sourceRebarIds, IList<ElementId> targetRebarIds, bool transferPointAnnotations, bool deleteSource)
        {
        }

        public static ElementId UnifyRebarsIntoOne(Document document, ElementId firstRebarId, ElementId secondRebarId) => throw NoSpliceServer();

        public static IList<ElementId> SpliceRebar(Document document, ElementId rebarId, RebarSpliceOptions spliceOptions, IList<RebarSpliceGeometry> spliceGeometries) => throw NoSpliceServer();

        private static Exceptions.InvalidOperationException NoSpliceServer() =>
            new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "No rebar splice server is registered with the stand-in.");
    }
}
