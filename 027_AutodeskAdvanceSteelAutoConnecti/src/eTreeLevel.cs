 
 
 /*
  * Five tree levels, valued zero to four in declared order.
  */
 namespace Autodesk.AdvanceSteel.AutoConnectionConfig
 {
     public enum eTreeLevel
     {
         kRoot,
         kGeneral,
         kProfile,
         kCategory,
         kConfiguration,
     }
 }
