/*
 * Downloads one model version's SVF derivative and every asset it references into a per-version
 * folder on disk. The constructor creates the folder; DownloadSvfAssetsAsync is the single entry
 * point that drives all the private helpers in order. It fetches the root manifest and saves it as
 * manifest.json, then picks the .svf resource matching the requested view. It downloads and saves
 * that file, reads the asset list from the manifest.json inside it, fetches all assets
 * concurrently, and writes them only when every one arrived. Most download and write failures are
 * logged as in-house debug warnings and reported as false rather than thrown.
 */
using Autodesk.CoordinationModelDB.ForgeUtils;
using Autodesk.Revit.ApplicationServices;
using LightboxCore.Derivatives;
using static LightboxCore.Engine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Autodesk.LightboxUI
{
  public class DerivativesDownloadManager
  {
    /// <summary>
    /// Thrown only by the constructor when the asset folder cannot be created; it carries the
    /// original error's message text but not the original exception.
    /// </summary>
    public class InitializationException : Exception
    {
      public InitializationException() { }
      public InitializationException(string message) : base(message) { }
      public InitializationException(string message, Exception innerException) : base(message, innerException) { }
    }

    public string AssetsRootFolder { get; private set; }
    public string LocalPathToSvfFile { get; private set; }
    private string _base64VersionId;
    private string _targetFolder;

    public DerivativesDownloadManager(string base64VersionId, string targetFolder)
    {
      _base64VersionId = base64VersionId;
      _targetFolder = targetFolder;
      try
      {
        // For example, targetFolder "C:\cache" and id "abc" give "C:\cache\abc", so each version
        // gets its own folder.
        AssetsRootFolder = Path.Combine(_targetFolder, _base64VersionId);
        Directory.CreateDirectory(AssetsRootFolder);
      }
      catch (Exception ex)
      {
        var message = $"Cannot initialize derivative assets folder \n {ex.Message}";
        throw new InitializationException(message);
      }
    }

    /// <summary>
    /// Returns the URN of the first .svf resource whose viewable name equals modelViewName ignoring
    /// case and whose local path is non-blank, and sets LocalPathToSvfFile as a side effect; with
    /// no match it returns null and leaves LocalPathToSvfFile unchanged.
    /// </summary>
    private string? GetSvfDerivativeUrn(Manifest? manifest, string modelViewName)
    {
      string? urn = null;
      if (manifest is not null && !String.IsNullOrWhiteSpace(modelViewName))
      {
        var resources = manifest.FindRelevantResources();
        if (resources is not null && resources.Any())
        {
          var streams = new List<MemoryStream>();
          foreach (var info in resources)
          {
            if (String.Equals(Path.GetExtension(info.LocalFileName), ".svf", StringComparison.InvariantCultureIgnoreCase))
            {
              var localPath = info.Urn.ExtractLocalPath(manifest.Urn);
              if (!String.IsNullOrWhiteSpace(localPath) && !String.IsNullOrEmpty(info.ViewableName)
                && string.Compare(info.ViewableName, modelViewName, ignoreCase: true) == 0)
              {
                urn = info.Urn;

                // Leading separators are stripped because Path.Combine would treat a rooted second
                // part as absolute and drop AssetsRootFolder; "/output/0/0.svf" becomes
                // root\output\0\0.svf.
                localPath = localPath.TrimStart('/', '\\');
                string assetFileFullName = Path.Combine(AssetsRootFolder, localPath);
                LocalPathToSvfFile = Path.GetFullPath(assetFileFullName);
                break;
              }
            }
          }
        }
      }

      return urn;
    }
    /// <summary>
    /// Returns false only for a null stream; FileMode.Create overwrites any existing file, and the
    /// stream is rewound first because callers may hand over a stream whose position is at its end.
    /// </summary>
    private async Task<bool> WriteAssetDataToFileAsync(MemoryStream? dataStream, string file)
    {
      bool ret = false;
      
      if (dataStream is not null)
      {
        using var fs = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.None);
        dataStream.Position = 0;
        await dataStream.CopyToAsync(fs);
        fs.Flush();
        fs.Close();
        ret = true;
      }

      return ret;
    }

    /// <summary>
    /// The downloaded SVF is a zip archive; this reads its manifest.json entry, which must exist,
    /// and resolves each asset URI against derivativeUrn using System.Uri rules.
    /// </summary>
    private List<string> GetSvfResourcesUrns(MemoryStream dataStream, string derivativeUrn)
    {
      var urns = new List<string>();

      JObject? manifestRoot = null;
      // The archive reads from its own copy of the bytes, so the caller's stream and its position
      // stay untouched.
      var ms = new MemoryStream(dataStream.ToArray());
      var zip = new ZipArchive(ms);

      var entry = zip.GetEntry("manifest.json");
      using (var stream = entry.Open())
      {
        using (var sr = new StreamReader(stream))
        {
          manifestRoot = JObject.Parse(sr.ReadToEnd().ToString());
        }
      }

      if (manifestRoot is not null)
      {
        //all resources /vs ViewableNode resources are wanted. this means all assets from 'assets'
        foreach (var asset in manifestRoot["assets"])
        {
          var assetPath = asset["URI"].Value<string>();
          // URIs containing "embed:/" refer to content packed inside the SVF itself, so nothing
          // separate is fetched for them.
          if (assetPath.Contains("embed:/"))
            continue;
          var full = new Uri(new Uri(derivativeUrn), assetPath).ToString();
          urns.Add(full);
        }
      }

      return urns;
    }

    /// <summary>
    /// Maps an asset URN to a path under AssetsRootFolder relative to the manifest URN, creates
    /// missing directories and writes the data; it returns false without writing when the path
    /// would land outside the root.
    /// </summary>
    private async Task<bool> SaveAssetToFileAsync(string manifestUrn, string assetFileUrn, MemoryStream dataStream)
    {
      bool ret = false;

      var localPath = assetFileUrn.ExtractLocalPath(manifestUrn);
      localPath = localPath.TrimStart('/', '\\');
      string assetFileFullName = Path.Combine(AssetsRootFolder, localPath);
      string fullPath  = Path.GetFullPath(assetFileFullName);
      // GetFullPath has already collapsed ".." segments, so a relative path such as "../other/x"
      // is caught here.
      if (!IsUnderAssetsRootFolder(fullPath))
      {
        return false;
      }
      Directory.CreateDirectory(Path.GetDirectoryName(fullPath));

      ret = await WriteAssetDataToFileAsync(dataStream, fullPath);

      return ret;
    }

    private bool IsUnderAssetsRootFolder(string fullPath)
    {
      // The trailing separator stops a sibling such as "C:\cache\abcd\f" from passing as inside
      // "C:\cache\abc".
      var root = Path.TrimEndingDirectorySeparator(Path.GetFullPath(AssetsRootFolder)) + Path.DirectorySeparatorChar;
      return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Saves all downloaded streams concurrently; exceptions from the combined task are logged, not
    /// rethrown, and the result is true only when every save returned true and every task ran to
    /// completion.
    /// </summary>
    private async Task<bool> DownloadAssetFileAsyncInParallel(string manifestUrn, ICollection<Tuple<string, MemoryStream>> downloadInfo)
    {
      bool ret = false;
      ConcurrentBag<bool> bag = new ConcurrentBag<bool>();
      var tasks = downloadInfo.Select(async elem =>
      {
        ret = await SaveAssetToFileAsync(manifestUrn, elem.Item1, elem.Item2);
        bag.Add(ret);
      }).ToList();

      var task = Task.WhenAll(tasks.ToArray());
      try
      {
        await task;
      }
      catch (Exception e)
      {
        PostIHDbgWarn(e.Message, "Dana Fielding", "26-Jan-2024");
      }

      // Counts successful saves against the number of tasks; an empty input gives 0 == 0 and so
      // returns true.
      ret = bag.Count(e => e) == tasks.Count();
      // if any task had faulted, just in case this is what happened :? 
      foreach (var t in tasks)
      {
        if (t.Status != TaskStatus.RanToCompletion)
        {
          PostIHDbgWarn("SaveAssetToFile task did not run to completion!", "Dana Fielding", "26-Jan-2024");
          ret = false;
          break;
        }
      }

      return ret;
    }
    /// <summary>
    /// Fetches every URN concurrently; a failed fetch is logged and left out, so the returned list,
    /// in no set order, can be shorter than urns, and the caller compares the counts.
    /// </summary>
    private async Task<List<Tuple<string, MemoryStream>>> GetAssetDataStreamAsyncInParallel(ICollection<string> urns, string region)
    {
      ConcurrentBag<Tuple<string, MemoryStream>> bag = new ConcurrentBag<Tuple<string, MemoryStream>>();
      var tasks = urns.Select(async elem =>
      {
        MemoryStream? res = null;
        try
        {
          res = await ForgeGateway.GetDerivativeStream(_base64VersionId, elem, region);
        }
        catch (Exception e)
        {
          var m = "Error obtaining coordination model derivative resource: \n" + e.Message;
          PostIHDbgWarn(m, "Tom Brenner", "2024/05/27");
        }

        if (res is not null)
        {
          bag.Add(Tuple.Create(elem, res) );
        }
      }).ToList();

      try
      {
        var task = Task.WhenAll(tasks.ToArray());
        await task;
      }
      catch (Exception e)
      {
        PostIHDbgWarn(e.Message, "Dana Fielding", "26-Jan-2024");
      }

      // if any task had faulted, just in case this is what happened :? 
      foreach (var t in tasks)
      {
        if (t.Status != TaskStatus.RanToCompletion)
        {
          PostIHDbgWarn("GetAssetDataStream task did not run to completion!", "Dana Fielding", "26-Jan-2024");
          break;
        }
      }

      return bag.ToList();
    }

    /// <summary>
    /// Returns null when the version id is blank or the fetch fails; when download is true, the
    /// manifest is also serialized to JSON and written as manifest.json in the asset root.
    /// </summary>
    private async Task<Manifest?> GetRootManifestAsync(string region, bool download = true)
    {
      Manifest? manifest = null;
      if (!String.IsNullOrWhiteSpace(_base64VersionId))
      {
        try
        {
          manifest = await ForgeGateway.GetVersionManifest(_base64VersionId, region);
        }
        catch (Exception e)
        {
          var m = "Error obtaining coordination model manifest: \n" + e.Message;
          PostIHDbgWarn(m, "Tom Brenner", "2024/05/27");
        }

        if (manifest is not null)
        {
          if (download)
          {
            //put the manifest as well 
            string fileName = Path.Combine(AssetsRootFolder, "manifest.json");
            var contents = JsonConvert.SerializeObject(manifest);
            if (!String.IsNullOrWhiteSpace(contents))
            {
              var dataStream = new MemoryStream();
              var writer = new StreamWriter(dataStream);
              writer.Write(contents);
              writer.Flush();
              // After the writer flushes, the stream position sits at the end;
              // WriteAssetDataToFileAsync rewinds it before copying.
              var downloadOK = await WriteAssetDataToFileAsync(dataStream, fileName);
            }
          }
        }
      }

      return manifest;
    }

    private void PostIHDbgWarn(string msg, string author, string date)
    {
      Application.PostInHouseDbgWarn(msg, author, date);
    }

    /// <summary>
    /// Returns true only when the matching SVF and all of its listed assets were saved; on success,
    /// LocalPathToSvfFile points at the saved SVF.
    /// </summary>
    public async Task<bool> DownloadSvfAssetsAsync(string modelViewName, string projectRegion)
    {
      bool ret = false;
      bool download = true;
      var manifest = await GetRootManifestAsync(projectRegion, download);
      if (manifest is not null)
      {
        // but if we don;t find the svfUrn based on the input modelViewName, then we don;t download anything
        var svfDerivativeUrn = GetSvfDerivativeUrn(manifest, modelViewName);

        MemoryStream? dataStream = null;

        try
        {
          dataStream = await ForgeGateway.GetDerivativeStream(_base64VersionId, svfDerivativeUrn, projectRegion);
        }
        catch (Exception e)
        {
          var m = "Error obtaining coordination model derivative resource: \n" + e.Message;
          PostIHDbgWarn(m, "Tom Brenner", "2024/05/27");
        }

        if (dataStream is not null)
        {
          ret = await SaveAssetToFileAsync(manifest.Urn, svfDerivativeUrn, dataStream);
        }

        if (ret)
        {
          // dataStream still holds the SVF bytes that were just saved, and ret being true
          // guarantees it is not null here.
          var assetsUrns = GetSvfResourcesUrns(dataStream, svfDerivativeUrn);
          var assetsMemStreamInfo = await GetAssetDataStreamAsyncInParallel(assetsUrns, projectRegion);
          
          // When any asset failed to download, nothing further is written and ret is set to false.
          if (assetsMemStreamInfo.Count == assetsUrns.Count())
          {
            ret = await DownloadAssetFileAsyncInParallel(manifest.Urn, assetsMemStreamInfo);
          }
          else
          {
            ret = false;
          }
        }
      }

      return ret;
    }
  }
}
