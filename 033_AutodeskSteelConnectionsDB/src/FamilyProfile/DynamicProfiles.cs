using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure.StructuralSections;

namespace Autodesk.SteelConnectionsDB.FamilyProfile
{
  /// <summary>
  /// Section data of framing elements whose profile is driven by the steel model.
  /// </summary>
  internal static class DynamicProfiles
  {
    /// <summary>The element's structural definition (driving curve, start and end shortenings); null when it has none.</summary>
    internal static StructuralElementDefinitionData GetStructuralElementDefinitionData(Document doc, ElementId id)
    {
      StructuralElementDefinitionData data = null;
      if (doc == null || StructuralSectionUtils.GetStructuralElementDefinitionData(doc, id, ref data) != StructuralSectionErrorCode.Success)
        return null;
      return data;
    }
  }
}
