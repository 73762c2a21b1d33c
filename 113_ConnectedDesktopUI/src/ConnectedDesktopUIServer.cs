/*
 * Reports resource-load problems to the user after Revit loads external resources for a document;
 * it is a UI server on the external resource UI service. HandleLoadResourceResults looks up the
 * companion database server by GetDBServerId. For each load request it prefers any internal error
 * that server recorded. Otherwise it turns any load whose status is neither Success nor Pending
 * into a LinkNotLoadedWithReason error. Errors gather in the static map of ValvaVelUIUtils and are
 * shown together by one ReportValvaVelErrorMap call at the end of each batch.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.UI;
using ConnectedDesktopDB;

#pragma warning disable CS1591

namespace ConnectedDesktopUI
{
   class ConnectedDesktopUIServer : IExternalResourceUIServer
   {
      /// <summary>
      /// Must equal the id of the database-side server that ServerApp registers; otherwise the
      /// lookup in HandleLoadResourceResults yields null and no internal errors are reported.
      /// </summary>
      public Guid GetDBServerId()
      {
         return new Guid("BADDC547-D952-4D29-AE01-16E71E75AA63");
      }

      public void HandleBrowseResult(ExternalResourceUIBrowseResultType resultType, string browsingItemPath)
      {
         // This server does not handle browse operations
      }

       public void HandleLoadResourceResults(Document document, IList<ExternalResourceLoadData> loadDataList)
       {
           ExternalService externalResourceService = ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.ExternalResourceService);
           // The as-cast gives null when no server has that id or it is of another type, and the
           // loop then relies on load status alone.
           var server = externalResourceService.GetServer(GetDBServerId()) as ValvaVelServer;

           foreach (ExternalResourceLoadData loadData in loadDataList)
           {
               ValvaVelErrorData internalErr = null;
               string errType = null;
               // Cleared for decal and material texture images, so their not-loaded errors are
               // built but never queued, while their internal errors still are.
               bool showForThisType = true;

               // External references of decal image and material texture image are loaded on-demand 
               string valvaVelViewRef = loadData.GetExternalResourceReference().InSessionPath; // in case that load status is never loaded
               if (loadData.ExternalResourceType == ExternalResourceTypes.BuiltInExternalResourceTypes.DecalImage ||
                   loadData.ExternalResourceType == ExternalResourceTypes.BuiltInExternalResourceTypes.MaterialTexture)
               {
                   // Don't report not loaded status and not load reasons.
                   // We will only report internal error
                   showForThisType = false;
               }

               if (server != null)
               {
                   internalErr = server.GetInternalError(loadData.GetLoadRequestId()); // Get the internal error
               }

               // An internal error from the database server wins; the load status is inspected
               // only when none was recorded for this request id.
               if (internalErr != null)
               {
                   ValvaVelUIUtils.CategorizeValvaVelError(internalErr);
               }
               else if (loadData.LoadStatus != ExternalResourceLoadStatus.Success && loadData.LoadStatus != ExternalResourceLoadStatus.Pending)
               {
                   // Handle external link not loaded status
                   var content = loadData.GetLoadContent();
                   if (content is LinkLoadContent)
                   {
                      var linkContent = content as LinkLoadContent;
                      var linkResult = linkContent.GetLinkLoadResult();
                      // For link content the in-session path is replaced by the user-visible path
                      // of the linked model, and the reason text comes from the link result type.
                      valvaVelViewRef = ModelPathUtils.ConvertModelPathToUserVisiblePath(linkResult.GetModelName());
                      errType = ValvaVelUIUtils.GetLinkLoadResultTypeStr(linkResult.LoadResult);
                   }
                   else
                   {
                      errType = ValvaVelUIServerResources.ValvaVelUnknownError;
                   }

                   // Nothing is queued when the resolved reason string is empty or whitespace.
                   if (!string.IsNullOrWhiteSpace(errType))
                   {
                      var errData = new ValvaVelErrorData(ValvaVelErrorCode.LinkNotLoadedWithReason,
                                   new Dictionary<ValvaVelErrorOtherDataType, string>());
                      errData.OtherData.Add(ValvaVelErrorOtherDataType.DisplayName, valvaVelViewRef);
                      errData.OtherData.Add(ValvaVelErrorOtherDataType.ErrorSubstr, errType);
                      // Save the error to a map in UI
                      if (showForThisType)
                      {
                         ValvaVelUIUtils.CategorizeValvaVelError(errData);
                      }
                   }
               }
           }
           // Called once after the loop, so the whole batch is grouped into one dialog per error
           // code; the call also empties the map.
           ValvaVelUIUtils.ReportValvaVelErrorMap();
       }

      /// <summary>
      /// The UI server's own id, distinct from the database server id.
      /// </summary>
      public Guid GetServerId()
      {
         return new Guid("314DE911-0991-4787-A0FD-914BE9138034");
      }

      public ExternalServiceId GetServiceId()
      {
         return ExternalServices.BuiltInExternalServices.ExternalResourceUIService;
      }

      public string GetName()
      {
         return "ValvaVelUI";
      }

      public string GetVendorId()
      {
         return "ADSK";
      }

      public string GetDescription()
      {
         return "Handles user interface operations for linked DWGs from Autodesk Desktop Connector.";
      }
   }
}
#pragma warning restore CS1591
