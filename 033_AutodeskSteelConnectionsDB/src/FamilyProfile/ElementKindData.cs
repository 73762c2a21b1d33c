namespace Autodesk.SteelConnectionsDB.FamilyProfile
{
  /// <summary>
  /// Data of an element read without a profile (a floor, wall, plate or footing): only the kind it was read as.
  /// </summary>
  internal class ElementKindData : ObjectData
  {
    public ElementKindData(StructuralObjectType objectType) : base(objectType)
    {
    }
  }
}
