namespace Autodesk.SteelConnectionsDB.FamilyProfile
{
  /// <summary>
  /// Profile data of a column: its section class and size.
  /// </summary>
  internal class ColumnData : BeamData
  {
    public ColumnData() : base(StructuralObjectType.Column)
    {
      IsColumn = true;
    }
  }
}
