// Stand-in for the CAD host's UI framework: ControlHelperExtension, the tag of a ribbon item with its visibility filter.
namespace UIFramework;

public class ControlHelperExtension
{
    /// <summary>When the item shows, e.g. "Family:Project &amp; DisciplineOption:EnablePrecast".</summary>
    public string VisibleFilter { get; set; }
}
