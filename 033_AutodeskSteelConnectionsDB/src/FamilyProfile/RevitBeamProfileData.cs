using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB.FamilyProfile
{
  /// <summary>
  /// Profile data of a framing family instance: the section class is the family of its type, the
  /// section size the type's name. The angle is the cross-section rotation.
  /// </summary>
  internal class RevitBeamProfileData : IFamilyProfileDataProvider
  {
    private readonly BeamData _data;

    public RevitBeamProfileData(FamilyInstance fam, Document doc, double angle) : this(new BeamData(), fam, doc, angle)
    {
    }

    protected RevitBeamProfileData(BeamData data, FamilyInstance fam, Document doc, double angle)
    {
      _data = data;
      FamilySymbol symbol = fam.Symbol;
      if (symbol != null)
      {
        _data.SectionClass = symbol.FamilyName;
        _data.SectionSize = symbol.Name;
      }
      // The steel member runs along the element's location (millimetres), in its structural material.
      HelperMethods.GetEndPoints(fam, doc, out XYZ start, out XYZ end);
      _data.StartPoint = Autodesk.SteelConnections.ASRvtGeomConversions.GeometryConversion.ScaleToMM(Autodesk.SteelConnections.ASRvtGeomConversions.GeometryConversion.ToPoint(start));
      _data.EndPoint = Autodesk.SteelConnections.ASRvtGeomConversions.GeometryConversion.ScaleToMM(Autodesk.SteelConnections.ASRvtGeomConversions.GeometryConversion.ToPoint(end));
      _data.Material = doc?.GetElement(fam.StructuralMaterialId)?.Name;
      Angle = angle;
      // The section's up direction (a column's x axis, a beam's z axis), turned about the member's axis by the
      // cross-section rotation.
      _data.Normal = (_data.IsColumn ? Autodesk.AdvanceSteel.Geometry.Vector3d.kXAxis : Autodesk.AdvanceSteel.Geometry.Vector3d.kZAxis)
        .RotateBy(angle, _data.EndPoint - _data.StartPoint);
    }

    public double Angle { get; }

    public ObjectData GetObjectData()
    {
      return _data;
    }
  }
}
