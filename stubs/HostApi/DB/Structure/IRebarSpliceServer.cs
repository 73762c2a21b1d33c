// Stand-in for the CAD host's data-model API: IRebarSpliceServer, an add-in's server that splices and unifies rebar sets.
using System.Collections.Generic;
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.Revit.DB.Structure
{
    public interface IRebarSpliceServer : IExternalServer
    {
        IList<ElementId> SpliceRebar(Document document, ElementId rebarToSplit, RebarSpliceOptions spliceOptions, IList<RebarSpliceGeometry> splicePoints);

        ElementId UnifyRebars(Document doc, ElementId firstRebar, ElementId secondRebar);

        bool TransformLapPosition(Document doc, ElementId sourceRebarId, int sourceEnd, ElementId targetRebarId, int targetEnd, Transform transform);

        void UpdateShiftedBarInSplice(Document document, ElementId rebarId, int barEnd);

        void SetPreferredConstraint(RebarConstraint constraint);

        bool CanKeepSpliceConnectionAtEnd(Rebar rebar, int end);
    }
}
