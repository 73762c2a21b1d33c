 
 
 /*
  * Three result codes with explicit values; cancellation is zero.
  */
 namespace Autodesk.AdvanceSteel.AutoConnectionConfig
 {
     public enum ExitStatus
     {
         eOk = 1,
         eCancel = 0,
         eUseConfiguration = 2
     }
 }
