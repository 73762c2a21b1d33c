using EbInstanceModel;

namespace RvtAS_IFC.Converters
{
   /// <summary>
   /// IFC2X3 enumeration values as the IFC file takes them: their name.
   /// </summary>
   public static class EnumsConverters
   {
      public static string ToIFCEnumeration(BaseType enumeration)
      {
         return enumeration?.ToString();
      }
   }
}
