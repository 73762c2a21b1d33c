// Stand-in for the CAD host's data-model API: RebarSpliceUtils, the chains of spliced rebar sets.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public static class RebarSpliceUtils
    {
        /// <summary>The sets spliced to each other, from the one whose end is free back to the one whose start is free (the host gives the chain in this order).</summary>
        public static IList<ElementId> GetSpliceChain(Rebar rebar)
        {
            Rebar first = rebar;
            var seen = new HashSet<ElementId> { rebar.Id };
            while (first.GetRebarSplice(0) is RebarSplice s && first.Document.GetElement(s.ConnectedRebarId) is Rebar previous && seen.Add(previous.Id))
                first = previous;

            var chain = new List<ElementId> { first.Id };
            for (Rebar r = first; r.GetRebarSplice(1) is RebarSplice s && r.Document.GetElement(s.ConnectedRebarId) is Rebar next && !chain.Contains(next.Id); r = next)
                chain.Add(next.Id);
            chain.Reverse();
            return chain;
        }

        /// <summary>The stand-in's documents hold no tags or dimensions of rebars, so there is nothing to move.</summary>
        public static void TransferAnnotationsBetweenRebars(Document document, IList<ElementId> sourceRebarIds, IList<ElementId> targetRebarIds, bool transferPointAnnotations, bool deleteSource)
        {
        }

        /// <summary>A set can be spliced where the splice plane crosses one of its bars' straight segments; free-form sets go to the morphed server.</summary>
        public static RebarSpliceError CanRebarBeSpliced(Rebar rebar, RebarSpliceOptions spliceOptions, RebarSpliceGeometry spliceGeometry)
        {
            if (rebar == null) return RebarSpliceError.NotShapeDriven;
            if (spliceOptions.SpliceTypeId == null || spliceOptions.SpliceTypeId == ElementId.InvalidElementId) return RebarSpliceError.NoSpliceType;
            double Side(XYZ p) => p.Subtract(spliceGeometry.SpliceOrigin).DotProduct(spliceGeometry.SpliceNormal);
            bool crossed = rebar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeAllMultiplanarCurves, 0)
                .Select(c => c.CreateTransformed(rebar.IsRebarShapeDriven() ? rebar.GetBarPositionTransform(0) : Transform.Identity))
                .Any(c => c is Line && Side(c.GetEndPoint(0)) * Side(c.GetEndPoint(1)) < -1.0e-12);
            return crossed ? RebarSpliceError.NoError : RebarSpliceError.SplicePlaneMissesBar;
        }

        /// <summary>Asks the splice service's servers in turn (the morphed server for free-form sets); the first that splices the set answers.</summary>
        public static ElementId UnifyRebarsIntoOne(Document document, ElementId firstRebarId, ElementId secondRebarId) =>
            Servers(document.GetElement(firstRebarId) as Rebar).Select(s => s.UnifyRebars(document, firstRebarId, secondRebarId))
                .FirstOrDefault(id => id != null && id != ElementId.InvalidElementId) ?? ElementId.InvalidElementId;

        public static IList<ElementId> SpliceRebar(Document document, ElementId rebarId, RebarSpliceOptions spliceOptions, IList<RebarSpliceGeometry> spliceGeometries) =>
            Servers(document.GetElement(rebarId) as Rebar).Select(s => s.SpliceRebar(document, rebarId, spliceOptions, spliceGeometries))
                .FirstOrDefault(ids => ids != null && ids.Count > 0) ?? new List<ElementId>();

        /// <summary>The splice servers the host asks for the set: the free-form one (by its name) for free-form sets, the others for shape-driven ones.</summary>
        private static IEnumerable<IRebarSpliceServer> Servers(Rebar rebar)
        {
            var service = ExternalService.ExternalServiceRegistry.GetService(ExternalService.ExternalServices.BuiltInExternalServices.RebarSpliceService);
            var servers = service?.GetRegisteredServerIds().Select(service.GetServer).OfType<IRebarSpliceServer>().ToList() ?? new List<IRebarSpliceServer>();
            if (servers.Count == 0) throw NoSpliceServer();
            bool freeForm = rebar?.IsRebarFreeForm() ?? false;
            return servers.Where(s => s.GetType().Name.Contains("Morphed") == freeForm);
        }

        private static Exceptions.InvalidOperationException NoSpliceServer() =>
            new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "No rebar splice server is registered with the stand-in.");
    }
}
