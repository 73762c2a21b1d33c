namespace Autodesk.SteelConnectionsDB.FamilyProfile
{
  /// <summary>
  /// Reads the profile data of one element.
  /// </summary>
  internal interface IFamilyProfileDataProvider
  {
    ObjectData GetObjectData();
  }
}
