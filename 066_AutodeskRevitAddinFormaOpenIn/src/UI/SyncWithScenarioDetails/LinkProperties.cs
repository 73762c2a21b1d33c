namespace Autodesk.Revit.Addin.FormaOpenIn.UI.SyncWithScenarioDetails
{
  /// <summary>
  /// A list of the different pieces of information exected to be stored on a RVTLink
  /// </summary>
  internal enum LinkProperties
  {
    /// <summary>
    /// Members have implicit values from 0 in declaration order, so inserting or reordering shifts
    /// the value of each later member.
    /// </summary>
    ItemId,
    ScenarioModelId,
    ScenarioModelVersion,
    ScenarioModelType,
    StoredTransform,
    TiledRepresentation,
    GeoScale,
    GeoScaleZ
  }
}
