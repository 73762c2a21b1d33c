// Stand-in for the CAD host's data-model API: ViewType, the kinds of view.
namespace Autodesk.Revit.DB
{
    public enum ViewType
    {
        Undefined,
        FloorPlan,
        EngineeringPlan,
        AreaPlan,
        CeilingPlan,
        Elevation,
        Section,
        Detail,
        ThreeD,
        Schedule,
        DraftingView,
        DrawingSheet,
        Legend,
        Report,
        ProjectBrowser,
        SystemBrowser,
        CostReport,
        LoadsReport,
        PresureLossReport,
        ColumnSchedule,
        PanelSchedule,
        Walkthrough,
        Rendering,
        SystemsAnalysisReport,
        Internal
    }
}
