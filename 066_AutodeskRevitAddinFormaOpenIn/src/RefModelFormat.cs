namespace Autodesk.Revit.Addin.FormaOpenIn
{
  /// <summary>
  /// Model format used by Forma; for comparison with the model format of an element or detail
  /// detail.
  /// Note: Distinct from the Autodesk.Revit.DB.Scenarios.ScenarioModelFormat.
  /// Note:
  ///    Parcels is added as a new format within this add-in.
  ///    Roads is added, but don't entirely understand how they are handled.
  /// </summary>
  public enum RefModelFormat
  {
    /// <summary>
    /// Explicit values fix each format to a stable integer; changing them alters how stored or
    /// compared values map.
    /// </summary>
    GLB = 0,
    RVT = 1,
    Parcel = 2,
    Road = 3,
    /// <summary>
    /// Ignore keeps the same meaning as the platform's ScenarioModelFormat.Ignore and is used for
    /// link models.
    /// </summary>
    Ignore = 4, //Unsupported models: link models (same as Autodesk.Revit.DB.Scenarios.ScenarioModelFormat.Ignore)
    Unknown = 5,
    IFC = 6,
    SVF = 7
  };
}
