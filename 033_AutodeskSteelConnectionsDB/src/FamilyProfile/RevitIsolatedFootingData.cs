using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB.FamilyProfile
{
  /// <summary>
  /// Data of an isolated footing (a footing family instance): read as that kind, without a profile.
  /// </summary>
  internal class RevitIsolatedFootingData : IFamilyProfileDataProvider
  {
    private readonly ElementKindData _data = new ElementKindData(ObjectData.StructuralObjectType.IsolatedFooting);

    public RevitIsolatedFootingData(FamilyInstance fam, Document doc)
    {
    }

    public ObjectData GetObjectData()
    {
      return _data;
    }
  }
}
