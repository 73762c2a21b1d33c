using System.Collections.Generic;

namespace Autodesk.Revit.WebUI.Oui
{
   internal static class OuiRegionUtilities
   {
      private const string GLOBAL = "GLOBAL";
      private const string USA = "USA";

      // When current supplies older names from the ADP that we map forward to the newer Production names.
      // Moving toward phasing this translation out - at least in the short term.
      private static readonly Dictionary<string, string> _legacyRegionNameMap = new Dictionary<string, string>()
      {
         { "US", USA },
         { "AMER", USA },
         { GLOBAL, USA },
         { "EMEA", "IRL" },
         { "APAC", "AUS" },
         { "FEDRAMP", "FedRAMP" },
      };
      
      public static string GetActiveOuiRegion()
      {
         var region = ServiceUtils.GetActiveRegion();
         if (!_legacyRegionNameMap.TryGetValue(region, out var mappedRegion))
         {
            return region;
         }

         return mappedRegion;
      }
   }
}
