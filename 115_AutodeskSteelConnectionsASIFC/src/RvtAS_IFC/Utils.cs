using Autodesk.SteelConnections.ASIFC;

namespace RvtAS_IFC.Converters
{
   /// <summary>
   /// Unit scaling of steel model values (millimetres) to the exported document's length unit.
   /// </summary>
   public static class Utils
   {
      public static double ToScaledLength(double value)
      {
         return value / ASExporter.lengthScaleFactor;
      }
   }
}
