/*
 * Places one tile of a scenario representation by grid indices, elevation offset and a location
 * string.
 */
namespace Autodesk.Revit.FCC.FormaConnected;

public sealed class ScenarioRepresentationTile
{
    public int GridIndexX { get; set; }
    public int GridIndexY { get; set; }
    public double ElevationOffset { get; set; }
    public string Location { get; set; }
}
