using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB.FamilyProfile
{
  /// <summary>
  /// Data of an isolated footing (a footing family instance): read as that kind, in its structural material, without a profile.
  /// </summary>
  internal class RevitIsolatedFootingData : IFamilyProfileDataProvider
  {
    private readonly ElementKindData _data = new ElementKindData(ObjectData.StructuralObjectType.IsolatedFooting);

    public RevitIsolatedFootingData(FamilyInstance fam, Document doc)
    {
      // The footing's structural material, as a beam's.
      _data.Material = doc?.GetElement(fam.StructuralMaterialId)?.Name;
    }

    public ObjectData GetObjectData()
    {
      return _data;
    }
  }
}
