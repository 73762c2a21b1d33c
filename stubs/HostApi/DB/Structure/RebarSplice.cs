// Stand-in for the CAD host's data-model API: RebarSplice, how one end of a rebar set is spliced to another set.
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public class RebarSplice : APIObject
    {
        private RebarSplice()
        {
        }

        public ElementId ConnectedRebarId { get; private set; }

        /// <summary>The end of this set that the splice is at (set when the splice is read from the set).</summary>
        public int SourceRebarEnd { get; private set; } = -1;

        /// <summary>The end of the connected set that splices back to this set; -1 when it does not.</summary>
        public int ConnectedRebarEnd { get; private set; } = -1;

        public bool SpliceDirParallelToDistribPath { get; private set; }

        public ElementId SpliceTypeId { get; set; }

        public RebarSplicePosition SplicePosition { get; set; }

        /// <summary>The splice plane; the stand-in's splices are made from their information only and carry none.</summary>
        public RebarSpliceGeometry GetRebarSpliceGeometry() => null;

        public static RebarSplice CreateSpliceInfo(ElementId connectedRebarId, bool spliceDirParallelToDistribPath, ElementId spliceTypeId, RebarSplicePosition splicePosition) =>
            new RebarSplice
            {
                ConnectedRebarId = connectedRebarId,
                SpliceDirParallelToDistribPath = spliceDirParallelToDistribPath,
                SpliceTypeId = spliceTypeId,
                SplicePosition = splicePosition
            };

        /// <summary>This splice as read from the source set's end, with the connected set's end that points back.</summary>
        internal RebarSplice At(Rebar source, int end)
        {
            var copy = (RebarSplice)MemberwiseClone();
            copy.SourceRebarEnd = end;
            var connected = source.Document?.GetElement(ConnectedRebarId) as Rebar;
            copy.ConnectedRebarEnd = connected == null ? -1
                : Enumerable.Range(0, 2).FirstOrDefault(e => connected.m_state.Splices[e]?.ConnectedRebarId == source.Id, -1);
            return copy;
        }

        /// <summary>Splices the two pieces of a split set to each other, and gives their outer ends the original set's splices at its ends.</summary>
        public static void ConnectSplicedRebarsToChain(Document doc, ElementId originalId, ElementId firstId, ElementId secondId,
            int firstEnd, int secondEnd, int originalEndOfFirst, int originalEndOfSecond, ElementId spliceTypeId, RebarSplicePosition splicePosition)
        {
            var first = (Rebar)doc.GetElement(firstId);
            var second = (Rebar)doc.GetElement(secondId);
            first.SetSpliceInformation(CreateSpliceInfo(secondId, false, spliceTypeId, splicePosition), firstEnd);
            second.SetSpliceInformation(CreateSpliceInfo(firstId, false, spliceTypeId, splicePosition), secondEnd);
            Relink(doc, originalId, originalEndOfFirst, first, 1 - firstEnd);
            Relink(doc, originalId, originalEndOfSecond, second, 1 - secondEnd);
        }

        /// <summary>Gives the set made of two spliced sets the splices at their outer ends.</summary>
        public static void ConnectUnifiedRebarToChain(Document doc, ElementId unifiedId, ElementId firstId, ElementId secondId,
            int firstEnd, int secondEnd, int unifiedEndOfFirst, int unifiedEndOfSecond)
        {
            var unified = (Rebar)doc.GetElement(unifiedId);
            unified.SetSpliceInformation(null, 0);
            unified.SetSpliceInformation(null, 1);
            Relink(doc, firstId, 1 - firstEnd, unified, unifiedEndOfFirst);
            Relink(doc, secondId, 1 - secondEnd, unified, unifiedEndOfSecond);
        }

        /// <summary>Moves the splice at the old set's end to the new set's end, and points the neighbour back at the new set.</summary>
        private static void Relink(Document doc, ElementId oldId, int oldEnd, Rebar target, int targetEnd)
        {
            if (oldEnd < 0 || oldEnd > 1 || doc.GetElement(oldId) is not Rebar old || old.m_state.Splices[oldEnd] is not RebarSplice splice) return;
            target.SetSpliceInformation(splice, targetEnd);
            if (doc.GetElement(splice.ConnectedRebarId) is not Rebar neighbour) return;
            for (int e = 0; e < 2; e++)
                if (neighbour.m_state.Splices[e] is RebarSplice back && back.ConnectedRebarId == oldId)
                    neighbour.SetSpliceInformation(CreateSpliceInfo(target.Id, back.SpliceDirParallelToDistribPath, back.SpliceTypeId, back.SplicePosition), e);
        }
    }
}
