/*
 * Declares an empty public class in the family mapping namespace.
 */
namespace Autodesk.SteelConnections.ASRvtFamilyMapping
{
  public class FamilyMappingUtils
  {
  }
}
