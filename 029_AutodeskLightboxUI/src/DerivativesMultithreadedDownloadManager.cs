using Autodesk.LightboxUI.ChangesReview;
using LightboxCore.Derivatives;
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Autodesk.Revit.ApplicationServices;
using Autodesk.CoordinationModelDB.ForgeUtils;
using static LightboxCore.Engine;
using Newtonsoft.Json;
using Autodesk.UI.Windows;

namespace Autodesk.LightboxUI
{
  /// <summary>
  /// Gives each version id its own download manager and stops overlapping downloads of the same
  /// version within the session.
  /// </summary>
  public class DerivativesMultithreadedDownloadManager
  {
    // we use an cache class in order to have more control over the Start, End state of the per version id download
    //  the approach is follwing the same patten as the type of caching we use for derivatives manifest
    VersionFolderTimestampCache _versionFolderTimestamp = new VersionFolderTimestampCache();
    private readonly object _versionFolderLock = new object();

    public async Task<(bool, string)> DownloadSvfAssetsAsync(string targetFolder, string base64VersionId, string modelViewName, string projectRegion)
    {
      var downloaded = false;
      var localPath2SvfFile = string.Empty;

      // per version id the folder handling is exclusive and only one thread at a time can handle it.
      var shouldRun = false;
      lock (_versionFolderLock)
      {
        var start = _versionFolderTimestamp.GetStart(base64VersionId);
        var elapsedStart = DateTimeOffset.UtcNow.Subtract(start).TotalSeconds;
        var end = _versionFolderTimestamp.GetEnd(base64VersionId);
        var elapsedEnd = DateTimeOffset.UtcNow.Subtract(end).TotalSeconds;
        // Runs when the recorded start and end both lie in the future, or the last download finished
        // later than it started; an in-progress run has end set to MaxValue, so a second call is
        // skipped and returns (false, empty).
        if (elapsedStart < 0 && elapsedEnd < 0 || elapsedEnd > 0 && elapsedEnd < elapsedStart)
        {
          _versionFolderTimestamp.SetEnd(base64VersionId, DateTimeOffset.MaxValue); // sentinel for the same session reentrancy
          _versionFolderTimestamp.SetStart(base64VersionId, DateTimeOffset.UtcNow);
          shouldRun = true;
        }
      }
      if (shouldRun)
      {

        DerivativesDownloadManager dm = null;
        try
        {
          dm = new DerivativesDownloadManager(base64VersionId, targetFolder);
        }
        catch (DerivativesDownloadManager.InitializationException knownEx)
        {
          dm = null;

          var message = $"Cannot initialize derivatives download manager \n {knownEx.Message}";

          Application.PostInHouseDbgWarn(message, "Tom Brenner", "2023/07/14");
        }

        // If initialization failed the end is never reset, so that version id stays blocked for
        // the rest of the session.
        if (dm is not null)
        {
          try
          {
            downloaded = await dm.DownloadSvfAssetsAsync(modelViewName, projectRegion);
            if (downloaded)
            {
              localPath2SvfFile = dm.LocalPathToSvfFile;
            }
          }
          catch (AggregateException ex)
          {
            throw ex.Flatten();
          }
          finally
          {
            // Always runs, so an exception from the download still unblocks later attempts for
            // this version id.
            _versionFolderTimestamp.SetEnd(base64VersionId, DateTimeOffset.UtcNow);
          }
        }
      }

      return (downloaded, localPath2SvfFile);
    }
  }
}
