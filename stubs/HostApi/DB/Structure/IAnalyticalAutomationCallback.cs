// Stand-in for the CAD host's data-model API: IAnalyticalAutomationCallback, what the host asks of the analytical-automation add-in.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Structure
{
    public interface IAnalyticalAutomationCallback
    {
        IList<ToleranceParam> GetToleranceParams(Document doc, out bool panelThicknessFromStructuralLayer);

        IList<Curve> GetComputedReferencesForInPlan(Document doc, ISet<ElementId> selectedElements, double tolerance);

        bool RunPhysicalToAnalyticalScript(Document doc, ISet<ElementId> selectedElements, IList<ToleranceParam> toleranceParams, bool panelThicknessFromStructuralLayer);

        bool IsDynamoRunning();

        void UpdateStatusWindowMessage(string msg);

        bool IsOperationAborted();
    }
}
