using Autodesk.Revit.DB;
using Autodesk.SteelConnectionsDB.FamilyProfile;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// The beam branch of ExtensionMethods.GetObjectData, which is not built yet (see the project
  /// file): a structural framing instance with a type is read as a beam. Drop this class when
  /// ExtensionMethods.cs builds.
  /// </summary>
  internal static class ObjectDataReader
  {
    internal static ObjectData GetObjectData(this Element element, Document doc)
    {
      FamilyInstance fam = element as FamilyInstance;
      if (fam == null || fam.Symbol == null || fam.Category == null ||
          fam.Category.BuiltInCategory != BuiltInCategory.OST_StructuralFraming)
        return null;

      IFamilyProfileDataProvider dataProvider = new RevitBeamProfileData(fam, doc, 0.0);
      return dataProvider.GetObjectData();
    }
  }
}
