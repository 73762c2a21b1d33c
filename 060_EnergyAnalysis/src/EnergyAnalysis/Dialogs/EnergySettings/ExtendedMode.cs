namespace EnergyAnalysis.Dialogs.EnergySettings;

/// <summary>
/// The energy settings dialog's analysis mode: the host's analysis types, with the schematic one
/// split by the category it exports (rooms or spaces). Resource names follow the member names.
/// </summary>
public enum ExtendedMode
{
  ConceptualMassesAndBuildingElements,
  Rooms,
  Spaces
}
