using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB.FamilyProfile
{
  /// <summary>
  /// Profile data of a column family instance, read as a framing instance's is.
  /// </summary>
  internal class RevitColumnProfileData : RevitBeamProfileData
  {
    public RevitColumnProfileData(FamilyInstance fam, Document doc, double angle) : base(new ColumnData(), fam, doc, angle)
    {
    }
  }
}
