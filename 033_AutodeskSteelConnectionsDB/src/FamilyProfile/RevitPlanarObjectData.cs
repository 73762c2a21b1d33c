using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB.FamilyProfile
{
  /// <summary>
  /// Data of a planar element (floor, wall or connection plate): read as that kind, without a profile.
  /// </summary>
  internal class RevitPlanarObjectData : IFamilyProfileDataProvider
  {
    private readonly ElementKindData _data = new ElementKindData(ObjectData.StructuralObjectType.Planar);

    public RevitPlanarObjectData(Element element, Document doc)
    {
    }

    public ObjectData GetObjectData()
    {
      return _data;
    }
  }
}
