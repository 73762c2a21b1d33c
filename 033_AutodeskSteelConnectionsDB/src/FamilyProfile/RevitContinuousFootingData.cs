using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB.FamilyProfile
{
  /// <summary>
  /// Data of a continuous (wall) footing: read as that kind, in its structural material, without a profile.
  /// </summary>
  internal class RevitContinuousFootingData : IFamilyProfileDataProvider
  {
    private readonly ElementKindData _data = new ElementKindData(ObjectData.StructuralObjectType.ContinuousFooting);

    public RevitContinuousFootingData(Element element, Document doc)
    {
      // The element's structural material (its structural material parameter), as a beam's.
      _data.Material = doc?.GetElement(element.get_Parameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM)?.AsElementId())?.Name;
    }

    public ObjectData GetObjectData()
    {
      return _data;
    }
  }
}
