/*
 * A COM-callable contract carrying a drawing path and an automation exchange object, plus a dialog
 * entry point.
 */
using AstSTEELAUTOMATIONLib;
 using System;
 using System.Runtime.InteropServices;
 
 namespace Autodesk.AdvanceSteel.AutoConnectionConfig
 {
 
     /// <summary>
     /// COM clients bind to this GUID, so it must stay fixed.
     /// </summary>
     [ComVisible(true)]
 	[Guid("96A9AC21-1582-4FCB-9E50-064CC98F7DA7")]
     public interface IAutoConnectionConfigStart
     {
         string DwgFullPathName
         {
         get;
           set;
         }

         AstSTEELAUTOMATIONLib.AstDotNetExchangeUtilities KernelEvent
         {
         get;
           set;
         }

         /// <summary>
         /// The parent window arrives as a native handle.
         /// </summary>
         void RunDialog(IntPtr parentHWND);
     }
 }
