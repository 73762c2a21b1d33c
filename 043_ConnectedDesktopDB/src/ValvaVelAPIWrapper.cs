/*
 * Wraps the Desktop Connector service for the rest of the program. It resolves workspace paths and
 * permanent ids to items, maps items back to permanent ids, syncs and translates items, reads item
 * properties and looks up drives. Each operation opens its own DesktopConnectorService in a using
 * block, so calls share no connection state; the only shared state is the drive list, held in the
 * default MemoryCache for 30 seconds. Single-item lookups call the batch versions and turn a
 * missing key into null. Where a service result is checked, a failure is raised as
 * ValvaVelException carrying the Result, or as the parameterless ValvaVelInternalException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using System.Diagnostics;
using System.IO;
using Autodesk.DesktopConnector.API;
using Autodesk.Revit.DB;

namespace ConnectedDesktopDB
{
  /// <summary>
  /// Base of the internal exceptions, which carry no data, so the subclasses below are told apart
  /// only by their type.
  /// </summary>
  public class ValvaVelInternalException : Exception
  {
    public ValvaVelInternalException() { }
  }

  public class ValvaVelInternalExceptionDCApiRequiresUpdate : ValvaVelInternalException
  {
    public ValvaVelInternalExceptionDCApiRequiresUpdate() { }
  }

  public class ValvaVelInternalExceptionDCRequiresUpdate : ValvaVelInternalException
  {
    public ValvaVelInternalExceptionDCRequiresUpdate() { }
  }

  public class ValvaVelInternalItemException : ValvaVelInternalException
  {
    public ValvaVelInternalItemException() { }
  }

  public class ValvaVelException : Exception
  {
    /// <summary>
    /// Holds the failing service Result; the private setter fixes it at construction.
    /// </summary>
    public Autodesk.DesktopConnector.API.Result Error { get; private set; }
    public ValvaVelException(Autodesk.DesktopConnector.API.Result error)
    {
      Error = error;
    }
  }

  internal class ValvaVelErrorData
  {
    /// <summary>
    /// Static table shared by every instance that maps each help-related data kind to a help
    /// resource key string.
    /// </summary>
    internal static Dictionary<ValvaVelErrorOtherDataType, string> HelpURLs = new Dictionary<ValvaVelErrorOtherDataType, string>
    {
        { ValvaVelErrorOtherDataType.RevitUpgradeHelpkResID, "HID_REVIT_UPGRADE" },
        { ValvaVelErrorOtherDataType.ValvaVelNotInstalledResID, "HID_VALVAVEL_NOT_INSTALLED" },
        { ValvaVelErrorOtherDataType.ValvaVelUpgradeHelpResID, "HID_VALVAVEL_UPGRADE" },
        { ValvaVelErrorOtherDataType.ValvaVelNotRunningHelpResID, "HID_VALVAVEL_NOT_RUNNING" },
        { ValvaVelErrorOtherDataType.ValvaVelTroubleShootHelpResID, "HID_VALVAVEL_UNKNOWN_ERROR" }
    };

    /// <summary>
    /// Stores the code and the given dictionary reference as is, so later changes made through
    /// either reference are seen by both.
    /// </summary>
    internal ValvaVelErrorData(ValvaVelErrorCode errCode, Dictionary<ValvaVelErrorOtherDataType, string> otherData)
    {
      ErrorCode = errCode;
      OtherData = otherData;
    }

    internal ValvaVelErrorCode ErrorCode { get; set; }
    internal Dictionary<ValvaVelErrorOtherDataType, string> OtherData { get; set; }
  }

  public class ValvaVelAPIWrapper
  {
    public static bool IsFileInWorkspace(string fullPathToItem)
    {
      ValvaVelLogger.LogPath(fullPathToItem, "Input");

      // Relative paths are rejected before any service call, so they always give false.
      if (!Path.IsPathRooted(fullPathToItem))
      {
        return false;
      }

      var pathToInWorkspaceResult =
        DesktopConnectorService.AreFilesInWorkspace(new[] { fullPathToItem });

      foreach (var result in pathToInWorkspaceResult)
      {
        // Keys are compared case-insensitively, so "C:\A.rvt" matches "c:\a.RVT"; if no key
        // matches, the method falls through to false.
        if (string.Compare(result.Key, fullPathToItem, true) == 0)
        {
          ValvaVelLogger.LogBool(result.Value, "Output");
          return result.Value;
        }
      }

      ValvaVelLogger.LogBool(false, "Output");
      return false;
    }

    public static Dictionary<string, Autodesk.DesktopConnector.API.Item> GetItemsByFullPaths(List<string> fullPathsToItem)
    {
      // Keys are stored exactly as the service returns WorkspacePath and compared case-sensitively
      // by the default comparer.
      Dictionary<string, Autodesk.DesktopConnector.API.Item> fullPathToItem = new Dictionary<string, Autodesk.DesktopConnector.API.Item>();

      ValvaVelLogger.LogVoid("Enter");

      using (var apiWrapper = new DesktopConnectorService())
      {
        foreach (var item in apiWrapper.GetItemsByWorkspacePaths(fullPathsToItem.ToArray()))
        {
          ValvaVelLogger.LogPathItemPair(item.WorkspacePath, item.Item, item.Result, "Data");
          // Entries are added whatever their Result, which only the log records; a WorkspacePath
          // returned twice makes Add throw ArgumentException.
          fullPathToItem.Add(item.WorkspacePath, item.Item);
        }
      }

      ValvaVelLogger.LogVoid("Exit");

      return fullPathToItem;
    }

    public static Autodesk.DesktopConnector.API.Item GetItemByFullPath(string fullPathToItem)
    {
      var items = GetItemsByFullPaths(new List<string>() { fullPathToItem });
      // An item whose returned path differs from the input, even only in letter case, is not found
      // here and yields null.
      if (!items.ContainsKey(fullPathToItem))
      {
        return null;
      }

      return items[fullPathToItem];
    }

    public static Dictionary<string, Autodesk.DesktopConnector.API.Item> GetItemsByPersistableIds(List<string> permanentIds)
    {
      Dictionary<string, Autodesk.DesktopConnector.API.Item> permanetIdToItem = new Dictionary<string, Autodesk.DesktopConnector.API.Item>();

      ValvaVelLogger.LogVoid("Enter");

      using (var apiWrapper = new DesktopConnectorService())
      {
        foreach (var item in apiWrapper.GetItemsByPermanentIds(permanentIds.ToArray()))
        {
          // Items that no longer exist are dropped silently, so callers see a missing key. Any
          // other non-success result aborts the whole batch with an ValvaVelException.
          if (item.Result == Autodesk.DesktopConnector.API.Result.Success)
          {
            ValvaVelLogger.LogPermanentIdItemPair(item.PermanentId, item.Item, item.Result, "Data");
            permanetIdToItem.Add(item.PermanentId, item.Item);
          }
          else if (item.Result != Autodesk.DesktopConnector.API.Result.NoLongerExists)
          {
            throw new ValvaVelException(item.Result);
          }
        }
      }

      ValvaVelLogger.LogVoid("Exit");

      return permanetIdToItem;
    }

    public static Autodesk.DesktopConnector.API.Item GetItemByPersistableId(string permanentId)
    {
      // Null here means the id was dropped as no longer existing or not returned; any other
      // failure has already thrown.
      var items = GetItemsByPersistableIds(new List<string>() { permanentId });
      if (!items.ContainsKey(permanentId))
      {
        return null;
      }

      return items[permanentId];
    }

    public static string GetPermanentIdByItem(Autodesk.DesktopConnector.API.Item item)
    {
      using (var apiWrapper = new DesktopConnectorService())
      {
        ValvaVelLogger.LogItem(item, "Input");

        // Asks for a single id; a non-success row throws before it is matched, and if no row
        // carries item.Id the method logs a placeholder and returns null.
        foreach (var result in apiWrapper.GetPermanentIds(new[] { item.Id }))
        {
          if (result.Result != Autodesk.DesktopConnector.API.Result.Success)
          {
            throw new ValvaVelInternalException();
          }

          if (result.ItemId.Equals(item.Id))
          {
            ValvaVelLogger.LogPermanentId(result.PermanentId, "Output");
            return result.PermanentId;
          }
        }
      }

      ValvaVelLogger.LogPermanentId("<No Permanent id>", "Output");
      return null;
    }

    internal static void FileClosedWithinRunningProcess(string path)
    {
      using (var apiWrapper = new DesktopConnectorService())
      {
        ValvaVelLogger.LogPath(path, "Input");

        // Reports the closed path together with the id of the current process.
        apiWrapper.FileClosedWithinRunningProcess(Process.GetCurrentProcess().Id, path);

        ValvaVelLogger.LogVoid("Output");
      }
    }

    internal static void SyncItem(Autodesk.DesktopConnector.API.Item item)
    {
      using (var apiWrapper = new DesktopConnectorService())
      {
        ValvaVelLogger.LogItem(item, "Input");

        // The CommandResult is only logged, so a failed sync does not raise an exception here.
        var result = apiWrapper.SyncFiles(new[] { item.Id });

        ValvaVelLogger.LogCommandResult(result, "Output");
      };
    }

    internal static void TranslateItem(Autodesk.DesktopConnector.API.Item item, string outputPath)
    {
      using (var apiWrapper = new DesktopConnectorService())
      {
        // The output folder is deleted recursively and recreated, so the translation always writes
        // into an empty directory.
        if (Directory.Exists(outputPath))
        {
          Directory.Delete(outputPath, true);
        }

        Directory.CreateDirectory(outputPath);

        // Requests "SVF" output with no options; trailing backslashes are trimmed, so "C:\out\\"
        // is passed as "C:\out".
        var itemTranslationRequest = new TranslationItem(item.Id, "SVF", new KeyValuePair<string, string>[0], outputPath.TrimEnd('\\'));

        TranslationResult[] result = apiWrapper.TranslateItem(new[] { itemTranslationRequest }).ToArray();
        // One request is sent, so only the first result is checked; a non-success result throws
        // ValvaVelInternalException.
        if (Autodesk.DesktopConnector.API.Result.Success != result[0].Result)
        {
          throw new ValvaVelInternalException();
        }
      };
    }

    internal static long GetItemSize(Autodesk.DesktopConnector.API.Item item)
    {
      long sizeInBytes;
      // Tries "System.Size" first, then "FileSize"; each attempt opens a separate service
      // connection, and 0 is returned when neither converts to a long.
      if (item.TryGetItemProperty("System.Size", out sizeInBytes))
      {
        return sizeInBytes;
      }
      else if (item.TryGetItemProperty("FileSize", out sizeInBytes))
      {
        return sizeInBytes;
      }

      return 0;
    }

    internal static long GetItemVersion(Autodesk.DesktopConnector.API.Item item)
    {
      long majorVersion;
      // A label that Convert.ChangeType cannot turn into a long, for example the string "V3",
      // fails both lookups and gives 0.
      if (item.TryGetItemProperty("Autodesk.DesktopConnector.Docs.VersionLabel", out majorVersion))
      {
        return majorVersion;
      }
      else if (item.TryGetItemProperty("VersionLabel", out majorVersion))
      {
        return majorVersion;
      }

      return 0;
    }

    internal static void SyncItems(List<Autodesk.DesktopConnector.API.Item> items)
    {
      using (var apiWrapper = new DesktopConnectorService())
      {
        // Groups item ids by DriveId so there is one SyncFiles call per drive: items a(d1), b(d2),
        // c(d1) give the calls [a, c] and [b].
        var driveIdGroups = items.GroupBy(i => i.DriveId, i => i.Id);
        foreach (var driveIdGroup in driveIdGroups)
        {
          if (driveIdGroup != null && driveIdGroup.Any())
          {
            var result = apiWrapper.SyncFiles(driveIdGroup.ToArray());
            // As in SyncItem, each per-drive result is logged but not checked.
            ValvaVelLogger.LogCommandResult(result, "Output");
          };
        }
      };
    }

    public static string GetRootPath(Guid dsiGuid)
    {
      // Returns an empty string when no cached drive has this id, including when the drive list
      // could not be fetched.
      var instance = GetDataSourceInstanceById(dsiGuid);
      return instance?.WorkspaceLocation ?? string.Empty;
    }

    public static bool IsPathManagedByConnectedDesktop(string diskPath)
    {
      return false;
    }

    /// <summary>
    /// All three drive lookups share the "DataSourceInstance" cache entry and filter it with their
    /// own predicate. SingleOrDefault returns null when nothing matches and throws
    /// InvalidOperationException when more than one drive matches.
    /// </summary>
    private static Drive GetDataSourceInstance(Func<Drive, bool> predicate)
    {
      var cache = MemoryCache.Default;
      var dataSources = cache["DataSourceInstance"] as Drive[];
      if (dataSources == null)
      {
        using (var apiWrapper = new DesktopConnectorService())
        {
          try
          {
            dataSources = apiWrapper.GetDrives().ToArray();
          }
          catch (ApiException)
          {
            // An ApiException is cached as an empty array, so lookups return null for the next 30
            // seconds without calling the service again.
            dataSources = Array.Empty<Drive>();
          }

          // Absolute expiration: the list is refetched on the first lookup more than 30 seconds
          // after it was stored, however often it is read.
          var expiration = DateTimeOffset.UtcNow.AddSeconds(30);
          cache.Set("DataSourceInstance", dataSources, expiration);
        }
      }

      return dataSources?.Where(predicate).SingleOrDefault();
    }

    public static Drive GetDataSourceInstanceByType(string dataSourceType)
    {
      // string.Compare without options is culture-sensitive and case-sensitive, so "Docs" does not
      // match "docs"; the name lookup below behaves the same.
      return GetDataSourceInstance(dsi => { return string.Compare(dsi.DriveType, dataSourceType) == 0; });
    }

    public static Drive GetDataSourceInstanceByName(string dataSourceName)
    {
      return GetDataSourceInstance(dsi => { return string.Compare(dsi.Name, dataSourceName) == 0; });
    }

    public static Drive GetDataSourceInstanceById(Guid dsiGuid)
    {
      return GetDataSourceInstance(dsi => { return dsi.Id == dsiGuid; });
    }
  }

  public static class ItemExternsionMethonds
  {
    /// <summary>
    /// Fetches one property of one item and converts it with Convert.ChangeType. Any exception
    /// while reading or converting, such as more than one value or a value that cannot become T,
    /// sets the output to default(T) and returns false.
    /// </summary>
    public static bool TryGetItemProperty<T>(this Autodesk.DesktopConnector.API.Item item, string propertyKey, out T propertyValue)
    {
      using (var apiWrapper = new DesktopConnectorService())
      {
        var propertyResult = apiWrapper.GetProperties(new[] { item.Id }, new[] { propertyKey });

        try
        {
          var propertyValues = propertyResult.Values.ToArray();
          var resultPropertyValue = propertyValues.SingleOrDefault().Value;
          propertyValue = (T)Convert.ChangeType(resultPropertyValue, typeof(T));
          return true;
        }
        catch (Exception)
        {
          propertyValue = default(T);
          return false;
        }
      }
    }
  }

  public class ValvaVelLogger
  {
    private static void LogString(string function, string type, string str)
    {
      // Writes only when the ValvaVel debug mode or the Desktop Connector verbose mode is on;
      // otherwise every Log method is a no-op.
      if (!ExternalResourceReferenceDebugModes.AllowValvaVelLogger() &&
          !DesktopConnectorVerboseOptions.GetDesktopConnectorVerboseOptions().DesktopConnectorVerboseMode)
      {
        return;
      }

      // For example, LogBool(true, "Output") called from IsFileInWorkspace writes
      // "ValvaVelLogger:IsFileInWorkspace:Output: bool = True".
      string logMessage = "ValvaVelLogger:" + function + ":" + type + ": " + str + "\n";
      ExternalResourceReferenceDebugModes.DumpMessage(logMessage, true, true, true, true);
    }

    /// <summary>
    /// The function parameter is filled by the compiler with the caller's member name, so callers
    /// pass only the value and its type label.
    /// </summary>
    public static void LogVoid(string type, [System.Runtime.CompilerServices.CallerMemberName] string function = "")
    {
      LogString(function, type, "<void>");
    }

    public static void LogBool(bool value, string type, [System.Runtime.CompilerServices.CallerMemberName] string function = "")
    {
      LogString(function, type, "bool = " + value.ToString());
    }

    public static void LogItem(Autodesk.DesktopConnector.API.Item item, string type, [System.Runtime.CompilerServices.CallerMemberName] string function = "")
    {
      // A null item is logged as "<null>" instead of throwing.
      string itemRelativePath = (item == null) ? "<null>" : item.RelativePath;
      LogString(function, type, "Item.RelativePath = " + itemRelativePath);
    }

    public static void LogPath(string path, string type, [System.Runtime.CompilerServices.CallerMemberName] string function = "")
    {
      LogString(function, type, "Path = " + path);
    }

    public static void LogPermanentId(string permanentId, string type, [System.Runtime.CompilerServices.CallerMemberName] string function = "")
    {
      LogString(function, type, "PermanentId = " + permanentId);
    }

    public static void LogPathItemPair(string path, Autodesk.DesktopConnector.API.Item item, Autodesk.DesktopConnector.API.Result itemResult, string type, [System.Runtime.CompilerServices.CallerMemberName] string function = "")
    {
      string itemRelativePath = (item == null) ? "<null>" : item.RelativePath;
      LogString(function, type, "Path = " + path + ", Item = " + itemRelativePath + ", Result = " + itemResult.ToString());
    }

    public static void LogPermanentIdItemPair(string permanentId, Autodesk.DesktopConnector.API.Item item, Autodesk.DesktopConnector.API.Result itemResult, string type, [System.Runtime.CompilerServices.CallerMemberName] string function = "")
    {
      string itemRelativePath = (item == null) ? "<null>" : item.RelativePath;
      LogString(function, type, "PermanentId = " + permanentId + ", Item = " + itemRelativePath + ", Result = " + itemResult.ToString());
    }

    /// <summary>
    /// Unlike LogItem, a null result is not guarded here: ToString on null throws
    /// NullReferenceException.
    /// </summary>
    public static void LogCommandResult(Autodesk.DesktopConnector.API.CommandResult result, string type, [System.Runtime.CompilerServices.CallerMemberName] string function = "")
    {
      string resultString = result.ToString();
      LogString(function, type, "CommandResult = " + resultString);
    }
  }

  /// <summary>
  /// Wraps a single Item reference that is set once in the constructor and exposed read-only.
  /// </summary>
  class ValvaVelItem
  {
    internal ValvaVelItem(Autodesk.DesktopConnector.API.Item item)
    {
      m_item = item;
    }

    internal Autodesk.DesktopConnector.API.Item m_item { get; }
  }
}
