namespace Autodesk.SteelConnectionsDB.FamilyProfile
{
  /// <summary>
  /// Profile data of a beam: its section class and size.
  /// </summary>
  internal class BeamData : ObjectData
  {
    public BeamData() : base(StructuralObjectType.Beam)
    {
    }

    public string SectionClass { get; set; }

    public string SectionSize { get; set; }
  }
}
