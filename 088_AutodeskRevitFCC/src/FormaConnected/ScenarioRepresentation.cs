namespace Autodesk.Revit.FCC.FormaConnected;

/// <summary>
/// One representation of a scenario model: a single file at Location, or a grid of tiles placed
/// at GridOffset plus (index + 0.5) times GridDimensions.
/// </summary>
public sealed class ScenarioRepresentation
{
    public string Name { get; set; }
    public string Id { get; set; }
    public string TypeId { get; set; }
    public string Location { get; set; }
    public Point3 GridOffset { get; set; }
    public Point2 GridDimensions { get; set; }
    public IList<ScenarioRepresentationTile> Tiles { get; set; }
}
