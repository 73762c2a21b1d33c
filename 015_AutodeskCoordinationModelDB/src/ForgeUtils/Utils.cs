/*
 * Helpers for reaching cloud project data through the LightboxCore data-management API: item
 * paths, version file names and URNs, an item's latest version, model view web links and
 * derivative manifest sources, plus JSON file saving, FedRAMP detection, prefix stripping and unit
 * formatting. ExtractViewData is the main path. It resolves hub, project and item, takes the
 * newest version from GetItemLatestVersion, and builds a manifest URL from GetModelViewDataSource,
 * blocking on each async call with Task.Run(...).Result. GetItemLatestVersion and
 * GetModelViewDataSource turn API failures into Revit ApplicationException, while
 * GetModelViewVersionHref and IsFedRamp log a warning and fall back to a default. The FedRAMP
 * answer is cached in a static field shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Autodesk.Revit.DB.ExternalData;
using LightboxCore.DM;
using Newtonsoft.Json;
using static LightboxCore.Engine;
using LightboxCoreImpl;
using LightboxCore.Derivatives;
using Newtonsoft.Json.Linq;
using System.Linq;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.DB;

namespace Autodesk.CoordinationModelDB.ForgeUtils
{
  public class Utils
  {
    /// <summary>
    /// Null until IsFedRamp first succeeds in reading the environment. If GetInstance returns null,
    /// the field stays null, false is returned, and the next call tries again.
    /// </summary>
    private static bool? _isFedRampEnabled;

    /// <summary>
    /// Save a class to a file.
    /// </summary>
    public static void SaveToFile<T>(T dd, string strFilePath)
    {
      // Every failure, from serialization or file I/O, is swallowed, so the caller gets no
      // indication that nothing was written. File.Create replaces an existing file.
      try
      {
        string plainText = JsonConvert.SerializeObject(dd);

        if (plainText != null)
        {
          FileStream fs = File.Create(strFilePath);
          if (fs != null)
          {
            var info = Encoding.UTF8.GetBytes(plainText);

            fs.Write(info, 0, info.Length);
            fs.Flush();
            fs.Close();
          }
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Get item project path
    /// </summary>
    /// <param name="strProjectUrn"></param>
    /// <param name="strItemUrn"></param>
    /// <returns>Project Path</returns>
    public static async Task<string> GetItemProjectPath(string strProjectUrn, string strItemUrn)
    {
      // Stays empty when the item is not found or has no path in the project.
      string strProjectPath = "";

      if (await BIMItem.GetItem(strProjectUrn, strItemUrn) is BIMItem item && item.PathInProject != null)
      {
        strProjectPath = item.PathInProject;
      }

      return strProjectPath;
    }

    /// <summary>
    /// Gets the file name for a version.
    /// </summary>
    /// <param name="versionsData">version data</param>
    /// <param name="version">date time</param>
    /// <returns></returns>
    public static string GetFileNameForVersion(List<VersionData> versionsData, string version)
    {
      string verFileName = null;
      if (versionsData != null)
        foreach (VersionData verData in versionsData)
        {
          // The version is matched as a string against VersionNumber's text, so "3" matches
          // version 3 but "03" does not. The first match wins, and null is returned when nothing
          // matches or the list is null.
          if (string.Equals(verData?.Attributes?.VersionNumber?.ToString(), version))
          {
            verFileName = verData?.Attributes?.Name;
            break;
          }
        }
      return verFileName;
    }

    public static bool IsFedRamp()
    {
      if (_isFedRampEnabled.HasValue)
        return _isFedRampEnabled.Value;

      try
      {
        Autodesk.Revit.AdWebServicesBase adInstance = Autodesk.Revit.AdWebServicesBase.GetInstance();
        if (adInstance != null)
          _isFedRampEnabled = adInstance.Environment == Autodesk.Revit.AdWebServicesEnvironment.FedRAMP;
      }
      catch (Exception ex) //in case GetInstance fails.
      {
        // A failed lookup is cached as false, so later calls return false without retrying.
        _isFedRampEnabled = false;
        Revit.ApplicationServices.Application.PostInHouseDbgWarn(ex.Message, "Dev One", "12-Dec-2022");
      }

      return _isFedRampEnabled.HasValue ? _isFedRampEnabled.Value : false;
    }

    /// <summary>
    /// Gets the urn for a version.
    /// </summary>
    /// <param name="strProjectUrn">latest version</param>
    /// <param name="version">selected version</param>
    /// <param name="versionsData"></param>
    /// <returns></returns>
    public static string GetModelVersionUrn(string strProjectUrn, string version, List<VersionData> versionsData)
    {
      // access the version
      string urnString = string.Empty;
      List<BIMVersion> verBims = BIMVersion.GetItems(versionsData);

      foreach (BIMVersion verBim in verBims)
      {
        // Returns an empty string when no version number matches.
        if (string.Equals(version, verBim.VersionNumber.ToString()))
        {
          urnString = verBim.Id;
          break;
        }
      }

      return urnString;
    }

    /// <summary>
    /// Gets the Model View Version Href from cloud server.
    /// </summary>
    public static async Task<string> GetModelViewVersionHref(string projectUrn, string projectRegion, string versionUrn, string modelViewName)
    {
      string modelViewVersionHref = string.Empty;

      // Any missing input returns an empty string without calling the API.
      if (string.IsNullOrEmpty(versionUrn) || string.IsNullOrEmpty(modelViewName) || string.IsNullOrEmpty(projectUrn))
        return modelViewVersionHref;

      try
      {
        IDMApiProxy helperAPI = new DMApiProxy(ForgeAddresses.Environment, Authenticator.GetToken);
        LightboxCore.DM.Version verOut = await helperAPI.GetVersionAsync(projectUrn, versionUrn);
        // Can become null here when the version has no web view link; null is then returned.
        modelViewVersionHref = verOut?.Data?.Links?.WebView?.Href;
        string base64VersionId = verOut?.Data?.Relationships?.Derivatives?.Data?.Id;

        // parameter "viewableGuid" will be added to version weblink_URL at the end
        if (modelViewVersionHref != null)
        {
          Manifest manifest = null;
          try
          {
            // A manifest failure is only logged, so the web view link can still be returned
            // without the viewableGuid parameter.
            manifest = await ForgeGateway.GetVersionManifest(base64VersionId, projectRegion);
          }
          catch (Exception ex)
          {
            string message = $"Error obtaining coordination model manifest: \n{ex.Message}";
            Revit.ApplicationServices.Application.PostInHouseDbgWarn(message, "Dev One", "2024/05/27");
          }

          string modelViewGuid = DerivativeManifestsUtils.GetModelViewGuid(manifest, modelViewName);

          if (modelViewGuid != null)
            modelViewVersionHref = new System.Uri(modelViewVersionHref).AddOrUpdateParameter("viewableGuid", modelViewGuid).ToString();
        }
      }
      catch (Exception ex)
      {
        Revit.ApplicationServices.Application.PostInHouseDbgWarn(ex.Message, "Dev Two", "10-May-2024");
      }

      return modelViewVersionHref;
    }

    /// <summary>
    /// Retrieve the latest version given item
    /// </summary>
    /// <param name="projectid">Id of project for the item</param>
    /// <param name="itemId">Id of the item</param>
    /// <returns>version data</returns>
    public static async Task<VersionData> GetItemLatestVersion(string projectid, string itemId)
    {
      // Returns null for empty inputs. Otherwise it throws ApplicationException when the request
      // fails or no data comes back.
      VersionData latestVersion = null;
      if (string.IsNullOrEmpty(projectid) || string.IsNullOrEmpty(itemId))
        return latestVersion;

      Versions allVersions = null;
      try
      {
        IDMApiProxy helperAPI = new DMApiProxy(ForgeAddresses.Environment, Authenticator.GetToken);
        allVersions = await helperAPI.GetItemVersionsAsync(projectid, itemId);
      }
      catch (ApiRequestException)
      {
        throw new Autodesk.Revit.Exceptions.ApplicationException($"Failed to get version data for file {itemId}: Could not execute API request.");
      }
      catch (DeserializationException)
      {
        throw new Autodesk.Revit.Exceptions.ApplicationException($"Failed to get version data for file {itemId}: Could not read API response.");
      }
      catch (Exception)
      {
        throw new Autodesk.Revit.Exceptions.ApplicationException($"Failed to get version data for file {itemId}: Failed API request.");
      }

      if (allVersions?.Data != null)
      {
        int versionNumber = 0;
        foreach (VersionData data in allVersions.Data)
        {
          if (data == null || data.Attributes == null)
            continue;

          // Picks the highest version number. With >=, a later entry wins a tie, and starting from
          // 0 accepts version 0. For versions 1, 3, 2 the entry for 3 is returned. If every entry
          // is null or lacks attributes, null is returned.
          if (data.Attributes.VersionNumber.Value >= versionNumber)
          {
            versionNumber = data.Attributes.VersionNumber.Value;
            latestVersion = data;
          }
        }
      }
      else
      {
        throw new Autodesk.Revit.Exceptions.ApplicationException($"Could not find version data for file {itemId}.");
      }

      return latestVersion;
    }

    /// <summary>
    /// Gets the model view data source
    /// </summary>
    public static string GetModelViewDataSource(string projectid, string projectRegion, string base64VersionId, string modelViewName)
    {
      Manifest manifest = null;

      try
      {
        // Blocks the calling thread until the manifest arrives. Any failure below is rethrown as
        // ApplicationException naming the view.
        manifest = Task.Run(async () => await ForgeGateway.GetVersionManifest(base64VersionId, projectRegion)).Result;
      }
      catch (ApiRequestException)
      {
        throw new Autodesk.Revit.Exceptions.ApplicationException($"Failed to get data for view {modelViewName}: Could not execute API request.");
      }
      catch (DeserializationException)
      {
        throw new Autodesk.Revit.Exceptions.ApplicationException($"Failed to get data for view {modelViewName}: Could not read API response.");
      }
      catch (Exception)
      {
        throw new Autodesk.Revit.Exceptions.ApplicationException($"Failed to get data for view {modelViewName}: Failed API request.");
      }

      return DerivativeManifestsUtils.GetModelViewSVFUrn(manifest, modelViewName);
    }

    ///<summary>
    /// Extracts the view data.
    /// </summary>
    public static ViewData ExtractViewData(string accountId, string projectid, string fileId, string modelViewName)
    {
      // Returns null, without throwing, when any input is empty or the hub, project or item is not
      // found. It throws when the file id is invalid, no version id is found, or the view has no
      // source.
      ViewData viewData = null;

      if (!string.IsNullOrEmpty(accountId) && !string.IsNullOrEmpty(projectid) && !string.IsNullOrEmpty(fileId) && !string.IsNullOrEmpty(modelViewName))
      {
        viewData = new ViewData();
        // Adds the "b." prefix the API expects when it is missing: "123" becomes "b.123".
        // RemoveAPIPrefix strips it again.
        viewData.ProjectId = projectid.StartsWith("b.") ? projectid : "b." + projectid;

        if (!CoordinationModelLinkUtils.IsValidAutodeskDocsFileId(fileId))
        {
          throw new Autodesk.Revit.Exceptions.ApplicationException($"Invalid value format for file: {fileId}");
        }
        viewData.ItemId = fileId;

        // get options - folder chain for the linked model - the folder in Autodesk Docs
        // in the form: project_name/Model/Shared/filename.rvt
        BIMProject foundProject = null;
        var foundHub = Task.Run(async () => await BIMHub.GetHub(accountId)).Result;
        if (foundHub != null)
        {
          viewData.ProjectRegion = foundHub.Region;
          foundProject = Task.Run(async () => await BIMProject.GetProject(foundHub.Id, viewData.ProjectId)).Result;
          if (foundProject != null)
          {
            BIMItem pItem = Task.Run(async () => await BIMItem.GetItem(viewData.ProjectId, viewData.ItemId)).Result;
            if (pItem != null)
            {
              if (!string.IsNullOrEmpty(foundHub.Name) && !string.IsNullOrEmpty(foundProject.Name) && !string.IsNullOrEmpty(pItem.PathInProject))
              {
                // Only set when the hub name, project name and item path are all non-empty;
                // otherwise FolderChain keeps its default.
                viewData.FolderChain = foundHub.Name + "/" + foundProject.Name + pItem.PathInProject;
              }

              string base64VersionId = null;
              VersionData latestVersion = Task.Run(async () => await GetItemLatestVersion(viewData.ProjectId, viewData.ItemId)).Result;
              if (latestVersion != null)
              {
                viewData.VersionUrn = latestVersion.Id;
                viewData.CurrentVersion = latestVersion.Attributes?.VersionNumber?.ToString();
                // revisionDisplayLable is what we see in the Revision dropdown in Revit "Version label"
                viewData.DisplayVersion = latestVersion.Attributes?.Extension?.Data?.revisionDisplayLabel;
                // LatestVersion equals DisplayVersion because the version used is always the
                // newest one.
                viewData.LatestVersion = viewData.DisplayVersion;
                viewData.ModelName = latestVersion.Attributes?.Name;

                // use info from version to compose the source:
                // versionTokenID: https://developer.api.autodesk.com/modelderivative/v2/designdata/{base64VersionId}/manifest/{coordination_model_urn}
                base64VersionId = latestVersion.Relationships?.Derivatives?.Data?.Id;
              }

              if (!string.IsNullOrEmpty(base64VersionId))
              {
                viewData.ViewName = modelViewName;

                string model_view_src = GetModelViewDataSource(viewData.ProjectId, viewData.ProjectRegion, base64VersionId, modelViewName);

                if (!string.IsNullOrEmpty(model_view_src))
                {
                  // Joins the base address, the derivative id and the view's manifest source, in
                  // the form shown above.
                  viewData.DataSource = ForgeAddresses.BasePath + $"modelderivative/v2/designdata/{base64VersionId}/" + "manifest/" + model_view_src;
                }
                else
                {
                  throw new Autodesk.Revit.Exceptions.ApplicationException($"Could not find source path for view: {modelViewName}");
                }
              }
              else
              {
                throw new Autodesk.Revit.Exceptions.ApplicationException($"Could not find version data for file: {viewData.ItemId}");
              }

              // "Cloud" is the same path type value that ADPUtils maps to the Autodesk Docs link
              // source.
              viewData.PathType = "Cloud";
            }
          }
        }
      }
      return viewData;
    }

    internal static string RemoveAPIPrefix(string hubOrProjectId)
    {
      // "b.abc" becomes "abc". A bare "b." is left unchanged because the length must exceed 2, and
      // null or empty input is returned as is.
      if (!String.IsNullOrEmpty(hubOrProjectId) && (hubOrProjectId.Length > 2) && (hubOrProjectId.StartsWith("b.")))
      {
        hubOrProjectId = hubOrProjectId.Remove(0, 2);
      }

      return hubOrProjectId;
    }

    public static string FormatValue(double value, ForgeTypeId forgeTypeId, double precision)
    {
      // Unit ids are formatted through ForgeUnitsConverter with the given precision. Any other id
      // ignores precision and joins the value, in the current culture's format, with a space and
      // the id's string form.
      if (UnitUtils.IsUnit(forgeTypeId))
      {
        return ForgeUnitsConverter.FormatValue(value, forgeTypeId, precision);
      }
      else
      {
        return value.ToString() + " " + forgeTypeId.ToString();
      }
    }

  }
}
