namespace Autodesk.SteelConnectionsDB.FamilyProfile
{
  /// <summary>
  /// Profile data of a column: its section class and size.
  /// </summary>
  internal class ColumnData : ObjectData
  {
    public ColumnData() : base(StructuralObjectType.Column)
    {
    }

    public string SectionClass { get; set; }

    public string SectionSize { get; set; }
  }
}
