/*
 * Collects load errors during one pass and turns each error code into a single dialog.
 * CategorizeValvaVelError appends to a static map keyed by error code, creating the map on first
 * use. ReportValvaVelErrorMap walks the map, reports the first error of each code through
 * ReportValvaVelErrorData, and drops the map so the next pass starts empty.
 * ReportValvaVelErrorData takes its texts from GetDialogConfig. Outside journal replay it writes
 * the shown message to the journal, which needs Application to have been set first.
 */
using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ConnectedDesktopDB;

#pragma warning disable CS1591

namespace ConnectedDesktopUI
{
   class ValvaVelUIUtils
   {
      /// <summary>
      /// Set once in ServerApp.OnStartup; ReportValvaVelErrorData needs it for the journal
      /// write.
      /// </summary>
      internal static ControlledApplication Application { get; set; }

      /// <summary>
      /// Null between reporting passes; each list keeps its errors in the order they were
      /// categorized.
      /// </summary>
      private static Dictionary<ValvaVelErrorCode, List<ValvaVelErrorData>> ValvaVelErrorMap { get; set; }

      /// <summary>
      /// Maps a link load result to a reason string; any value not listed falls to the
      /// unknown-error text.
      /// </summary>
      internal static string GetLinkLoadResultTypeStr(LinkLoadResultType resultType)
      {
         switch (resultType)
         {
            case LinkLoadResultType.LinkLoadUninitialized:
               return ValvaVelUIServerResources.UninitializedError;
            case LinkLoadResultType.LinkLoadSuccess:
               return ValvaVelUIServerResources.LinkLoaded;
            case LinkLoadResultType.LinkLoadFileNotFound:
               return ValvaVelUIServerResources.LinkNotFoundError;
            case LinkLoadResultType.LinkLoadInvalidFormat:
               return ValvaVelUIServerResources.LinkNotOpenableError;
            case LinkLoadResultType.LinkLoadOpenAsHost:
               return ValvaVelUIServerResources.LinkOpenAsHostError;
            case LinkLoadResultType.LinkLoadSameModelAsHost:
               return ValvaVelUIServerResources.SameModelAsHostError;
            case LinkLoadResultType.LinkLoadSameAsCentralOfHost:
               return ValvaVelUIServerResources.SameCentralModelAsHostError;
            case LinkLoadResultType.LinkLoadOtherFailures:
               return ValvaVelUIServerResources.LinkNotLoadedOtherError;
            case LinkLoadResultType.LinkLoadMayBeUpgraded:
               return ValvaVelUIServerResources.LinkMayBeUpgradedError;
            case LinkLoadResultType.LinkLoadServerMissing:
               return ValvaVelUIServerResources.ExternalServerMissingError;
            case LinkLoadResultType.LinkLoadLinkExists:
               return ValvaVelUIServerResources.LinkExistsError;
            case LinkLoadResultType.LinkLoadFailedToChangeViewReference:
               return ValvaVelUIServerResources.CouldNotChangeViewReferenceError;
            case LinkLoadResultType.LinkLoadUsedExistingResult:
               return ValvaVelUIServerResources.UsedExistingError;
            default:
               return ValvaVelUIServerResources.ValvaVelUnknownError;
         }
      }

      /// <summary>
      /// No deduplication is done, so the same error data added twice appears twice in its list.
      /// </summary>
      internal static void CategorizeValvaVelError(ValvaVelErrorData errData)
      {
         if (ValvaVelErrorMap == null)
         {
            ValvaVelErrorMap = new Dictionary<ValvaVelErrorCode, List<ValvaVelErrorData>>();
         }

         if (ValvaVelErrorMap.ContainsKey(errData.ErrorCode))
         {
            ValvaVelErrorMap[errData.ErrorCode].Add(errData);
         }
         else
         {
            var errDataList = new List<ValvaVelErrorData>();
            errDataList.Add(errData);
            ValvaVelErrorMap.Add(errData.ErrorCode, errDataList);
         }
      }

      internal static void ReportValvaVelErrorMap()
      {
         if (ValvaVelErrorMap == null)
         {
            return;
         }

         foreach (KeyValuePair<ValvaVelErrorCode, List<ValvaVelErrorData>> errDataKvp in ValvaVelErrorMap)
         {
            var errDataVec = errDataKvp.Value;
            if (errDataVec == null || errDataVec.Count == 0)
            {
               continue;
            }
            // A single error passes its display name when present. With two or more, for example
            // three links failing with the same code, one dialog is built from the first entry and
            // no name is passed.
            if (errDataVec.Count == 1)
            {
               ReportValvaVelErrorData(errDataVec[0], errDataVec[0].OtherData.ContainsKey(ValvaVelErrorOtherDataType.DisplayName) ? errDataVec[0].OtherData[ValvaVelErrorOtherDataType.DisplayName] : null);
            }
            else
            {
               ReportValvaVelErrorData(errDataVec[0], null);
            }
         }
         // Setting the map to null after clearing it lets CategorizeValvaVelError create a fresh
         // map for the next batch.
         ValvaVelErrorMap.Clear();
         ValvaVelErrorMap = null;
      }

      /// <summary>
      /// Starts from the generic title, message and troubleshooting link, and overrides them for
      /// known codes. LinkNotLoadedWithReason keeps the generic title and message and uses the
      /// stored reason as content text. Any other code gets the defaults with empty content. The
      /// keys set here are the ones ReportValvaVelErrorData reads.
      /// </summary>
      private static Dictionary<string, string> GetDialogConfig(ValvaVelErrorData errData, string displayName)
      {
         var title = ValvaVelUIServerResources.ValvaVelErrorTitle;
         var errMsg = ValvaVelUIServerResources.ValvaVelGenericError;
         var contentText = string.Empty;
         var helpLinkName = ValvaVelUIServerResources.ValvaVelTroubleShootHelpURL; 
         // HelpURLs is indexed directly, so it must hold every key used in this method, or the
         // lookup throws KeyNotFoundException.
         var helpLink = ValvaVelErrorData.HelpURLs[ValvaVelErrorOtherDataType.MightBePartialLoad];

         switch (errData.ErrorCode)
         {
            case ValvaVelErrorCode.RequiresUpgrade:
            {
               title = ValvaVelUIServerResources.ValvaVelRequiresUpdateTitle;
               errMsg = ValvaVelUIServerResources.ValvaVelRequiresUpdate;
               helpLinkName = ValvaVelUIServerResources.ValvaVelUpdateHelpURL;
               helpLink = ValvaVelErrorData.HelpURLs[ValvaVelErrorOtherDataType.FileMightBePartialLoaded];
               break;
            }
            case ValvaVelErrorCode.NotInstalled:
            {
               title = ValvaVelUIServerResources.ValvaVelNotInstalledTitle;
               errMsg = ValvaVelUIServerResources.ValvaVelNotInstalledOnOpenReload;
               helpLinkName = ValvaVelUIServerResources.ValvaVelInstallURL;
               helpLink = ValvaVelErrorData.HelpURLs[ValvaVelErrorOtherDataType.MightBeNotInstalled];
               break;
            }
            case ValvaVelErrorCode.NotRunning:
            {
               title = ValvaVelUIServerResources.ValvaVelNotRunningTitle;
               errMsg = ValvaVelUIServerResources.ValvaVelNotRunning;
               helpLinkName = ValvaVelUIServerResources.ValvaVelNotRunningHelpURL;
               helpLink = ValvaVelErrorData.HelpURLs[ValvaVelErrorOtherDataType.MightBeNotRunning];
               break;
            }
            case ValvaVelErrorCode.RevitRequiresUpdate:
            {
               title = ValvaVelUIServerResources.RevitRequiresUpgradeTitle;
               errMsg = ValvaVelUIServerResources.RevitRequiresUpgrade;               
               contentText = ValvaVelUIServerResources.RevitRequiresUpgradeContentText;
               helpLinkName = ValvaVelUIServerResources.RevitHelpURL;
               helpLink = ValvaVelErrorData.HelpURLs[ValvaVelErrorOtherDataType.MightRevitRequiresUpdate];
               break;
            }
             case ValvaVelErrorCode.LinkNotLoadedWithReason:
             {
                 // Without a stored reason the content text stays empty.
                 if (errData.OtherData.ContainsKey(ValvaVelErrorOtherDataType.ErrorSubstr))
                 {
                     contentText = errData.OtherData[ValvaVelErrorOtherDataType.ErrorSubstr];
                 }
                 break;
             }
          }
         var dialogConfig = new Dictionary<string, string>();
         dialogConfig["title"] = title;
         dialogConfig["errMsg"] = errMsg;
         dialogConfig["contentText"] = contentText;
         dialogConfig["helpLinkName"] = helpLinkName;
         dialogConfig["helpLink"] = helpLink;
         return dialogConfig;
      }

      /// <summary>
      /// Null, or a config missing any of the four required keys, is invalid and sends
      /// ReportValvaVelErrorData to its plain fallback dialog.
      /// </summary>
      private static bool IsValidDialogConfig(Dictionary<string, string> config)
      {
         if (config == null) return false;
         return config.ContainsKey("title") &&
            config.ContainsKey("errMsg") &&
            config.ContainsKey("helpLinkName") &&
            config.ContainsKey("helpLink");
      }

      internal static void ReportValvaVelErrorData(ValvaVelErrorData errData, string displayName)
      {
         var config = GetDialogConfig(errData, displayName);
         var isJournalReplaying = BrowserUtility.IsJournalReplaying();
         // During journal replay, or with an invalid config, only a plain dialog with the generic
         // error title and an OK button is shown, and nothing is written to the journal.
         if (isJournalReplaying || !IsValidDialogConfig(config))
         {
            TaskDialog mainDialog = new TaskDialog(ValvaVelUIServerResources.ValvaVelErrorTitle);
            mainDialog.CommonButtons = TaskDialogCommonButtons.Ok;
            mainDialog.Show();
            return;
         }
         
         ValvaVelErrorReportDialog dialog = new ValvaVelErrorReportDialog(config["title"], config["errMsg"], config["contentText"], config["helpLinkName"], config["helpLink"]);
         // Show returns once the dialog is closed. The journal line that follows then records a
         // TaskDialogResult entry keyed by the main instruction text, with Ok as the answer.
         dialog.Show();

         // Write into journals
         Application.WriteJournalComment("Jrn.Data \"TaskDialogResult\", \"" + config["errMsg"] + "\", \"Ok\", \"IDOK\"", true);
      }
   }
}
#pragma warning restore CS1591
