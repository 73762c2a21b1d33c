/*
 * Describes one element query as a plain settable object. The Description attributes supply the
 * text shown to callers for each field, and the code that runs the query reads these properties.
 */
using Autodesk.MCP.Tools.Models;
using Autodesk.Revit.DB;
using System.ComponentModel;

namespace Autodesk.MCP.Tools.Tools.ReadModel.Model;

public class QueryInput
{
    [Description("Scope of search: 'CurrentView', 'SpecificView' or 'AllViews'.")]
    public SelectedViewType SearchScope { get; set; }

    [Description("Id of the view to search elements in ; only used if SearchScope value is 'SpecificView'.")]
    public long ViewId { get; set; }

    [Description("Whether to search only through selected elements.")]
    public bool SelectedOnly { get; set; }

    [Description("Which elements to include: 'InstancesOnly' (default), 'TypesOnly' or 'TypesAndInstances'.")]
    public TypeAndInstanceInclusionMode ElementInclusionMode { get; set; }

    [Description("Array of category names based on enum BuiltInCategory in Revit.")]
    public BuiltInCategory[] Categories { get; set; }

    [Description("Family names filters (partial match, case-insensitive) ; elements with family names containing any of provided strings will be selected.")]
    public string[] FamilyNameFilters { get; set; }

    [Description("Element name filters (partial match, case-insensitive) ; elements with names containing any of provided strings will be selected.")]
    public string[] ElementNameFilters { get; set; }

    [Description("Level name filters (partial match, case-insensitive) ; levels with names containing any of provided strings will be selected.")]
    public string[] LevelNameFilters { get; set; }

    [Description("Spatial bounding box filter.")]
    public BoundingBoxInfo BoundingBox { get; set; }

    [Description("Set to 'ElementsInside' to select elements contained within the bounding box ; set to 'ElementsIntersecting' to select elements that intersect the bounding box ; if BoundingBox is not provided, then BoundingBoxFilteringMode is not used.")]
    public BoundingBoxFilteringMode BoundingBoxFilteringMode { get; set; }

    [Description("Array of parameter-based filters.")]
    public ParameterFilterCriteria[] ParameterFilters { get; set; }

    [Description("Maximum number of element Ids to return (default is 0). Don't set the number too high; e.g. 120,000 Ids will result in 1MB response.")]
    public uint MaxResults { get; set; }
}
