using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB.FamilyProfile
{
  /// <summary>
  /// Data of a continuous (wall) footing: read as that kind, without a profile.
  /// </summary>
  internal class RevitContinuousFootingData : IFamilyProfileDataProvider
  {
    private readonly ElementKindData _data = new ElementKindData(ObjectData.StructuralObjectType.ContinuousFooting);

    public RevitContinuousFootingData(Element element, Document doc)
    {
    }

    public ObjectData GetObjectData()
    {
      return _data;
    }
  }
}
