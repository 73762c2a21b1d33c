using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB.FamilyProfile
{
  /// <summary>
  /// Profile data of a column family instance: the section class is the family of its type, the section
  /// size the type's name. The angle is the cross-section rotation.
  /// </summary>
  internal class RevitColumnProfileData : IFamilyProfileDataProvider
  {
    private readonly ColumnData _data = new ColumnData();

    public RevitColumnProfileData(FamilyInstance fam, Document doc, double angle)
    {
      FamilySymbol symbol = fam.Symbol;
      if (symbol != null)
      {
        _data.SectionClass = symbol.FamilyName;
        _data.SectionSize = symbol.Name;
      }
      Angle = angle;
    }

    public double Angle { get; }

    public ObjectData GetObjectData()
    {
      return _data;
    }
  }
}
