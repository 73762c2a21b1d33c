// Stand-in for the model extractor program's libraries: ViewType, the extractor toolkit's kinds of 2D view.
namespace ExtractorToolkitInterop
{
    public enum ViewType
    {
        Unknown,
        FloorPlan,
        CeilingPlan,
        Elevation,
        Section,
        Drafting,
        Sheet,
        Legend,
        Schedule
    }
}
