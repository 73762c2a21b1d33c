/*
 * Keeps a per-Document registry of NavisworksServer objects and keeps it in step with the
 * DirectContext3D service's active server ids. Servers come either from a file path
 * (CreateServerAndHandle, also used for each path listed in a script beside the add-in assembly)
 * or from handle elements already in the document (CreateServerFromHandle). Both paths reject a
 * path that FindServer already matches by path equivalence. In this file only AddActiveServer
 * appends to a registry list, after registering the server with the service; RemoveActiveServer
 * undoes both steps. Handle instances are tied to servers by matching each instance's type id to a
 * server's HandleId, and servers flagged IsHandleInvalid are skipped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Autodesk.CoordinationModelDB.Properties;
using Autodesk.CoordinationModel.Navisworks.Application;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.CoordinationModelDB
{
  public class NavisworksServerManagement
  {
    /// <summary>
    /// Static and keyed by Document instance, so it is shared by all callers; in this class an
    /// entry leaves the dictionary only through RemoveServersForDocument.
    /// </summary>
    private static Dictionary<Document, List<NavisworksServer>> s_servers =
      new Dictionary<Document, List<NavisworksServer>>();

    // Method to hand out server lists per Document.
    public static List<NavisworksServer> GetListOfServers(Document document)
    {
      // On a miss TryGetValue leaves serverList null. Storing a new empty list means every caller
      // gets the same live list for a document, so even a plain lookup such as FindServer creates
      // an entry.
      s_servers.TryGetValue(document, out var serverList);
      if (serverList == null)
      {
        serverList = new List<NavisworksServer>();
        s_servers.Add(document, serverList);
      }

      return serverList;
    }

    public static NavisworksServer CreateServerAndHandle(
      Document document,
      string filePath,
      NavisworksLinkPositionType positioning)
    {
      var fileCache = CoordinationModelDBApplication.GetFileCache(document);
      // A missing file cache returns null without a journal entry, the same result a caller sees
      // for a duplicate or a failed creation.
      if (fileCache == null) return null;

      // The duplicate test uses AreThosePathsEquivalent, so a relative and an absolute spelling of
      // the same file count as the same server.
      var navisworksServer = FindServer(document, filePath);
      if (navisworksServer != null)
      {
        CoordinationModelDBApplication.WriteJournalComment(
          "NavisworksServer.CreateServer() -> Server already exists!");
        return null;
      }

      navisworksServer = NavisworksServer.CreateServerAndHandle_Impl(
        document,
        filePath,
        fileCache,
        positioning);
      if (navisworksServer == null)
        CoordinationModelDBApplication.WriteJournalComment(
          "NavisworksServer.CreateServer() -> Can not create server!");

      return navisworksServer;
    }

    public static NavisworksServer CreateServerFromHandle(Document document, Element handle)
    {
      var fileCache = CoordinationModelDBApplication.GetFileCache(document);
      if (fileCache == null) return null;

      if (!handle.Id.IsANavisworksServerHandle(document))
      {
        CoordinationModelDBApplication.WriteJournalComment(
          "NavisworksServer.createServer() -> handleId is not a valid CoordinationModel handle!");
        return null;
      }

      // The stored link file name may be relative; FindServer resolves relative paths against the
      // document's folder before comparing.
      var filePath = handle
        .get_Parameter(BuiltInParameter.NAVISWORKS_LINK_FILENAME)
        .AsString();
      var navisworksServer = FindServer(document, filePath);
      if (navisworksServer != null)
      {
        CoordinationModelDBApplication.WriteJournalComment(
          "NavisworksServer.createServer() -> Server already exists!");
        return null;
      }

      var isReferenceLoaded = CoordinationModelDBManagement.IsHandleLoaded(handle);

      // The handle's load state picks the factory, so an unloaded link still gets a server object
      // bound to the same handle id.
      navisworksServer = isReferenceLoaded
        ? NavisworksServer.CreateLoadedServer(document, filePath, handle.Id, fileCache)
        : NavisworksServer.CreateUnloadedServer(document, filePath, handle.Id, fileCache);

      if (navisworksServer == null)
        CoordinationModelDBApplication.WriteJournalComment(
          "NavisworksServer.createServer() -> Can not create server!");

      return navisworksServer;
    }

    public static void CreateServerFromHandleAndRegen(Document document, Element handle)
    {
      var navisworksServer = CreateServerFromHandle(document, handle);
      // Null (duplicate or failure) and empty servers skip RegenerateHandleType.
      if (navisworksServer != null && !navisworksServer.IsEmpty)
      {
        navisworksServer.RegenerateHandleType();
      }
    }

    public static NavisworksServer FindServer(Document document, string filePath)
    {
      var serverList = GetListOfServers(document);

      // Linear scan; the first equivalent path wins.
      foreach (var navisworksServer in serverList)
        if (PathUtilities.AreThosePathsEquivalent(document, filePath, navisworksServer.SourceId))
          return navisworksServer;

      return null;
    }

    public static void AddActiveServer(Document document, NavisworksServer server)
    {
      var directContext3DService = CoordinationModelDBApplication.GetDirectContext3DService();

      // Copying the service ids into a HashSet makes Add report whether the id was new. If it was
      // already active, nothing is done: the service is not called again and the registry list is
      // not appended.
      var activeServers = new HashSet<Guid>(directContext3DService.GetActiveServerIds(document));
      var wasAdded = activeServers.Add(server.GetServerId());
      // The server is added to the service before its id is put in the active list.
      if (wasAdded)
      {
        // Add server to the services.
        directContext3DService.AddServer(server);

        // Add server to the active server lists.
        directContext3DService.SetActiveServers(activeServers.ToList(), document);

        var serverList = GetListOfServers(document);
        serverList.Add(server);
      }
    }

    public static void RemoveActiveServerFromService(Document document, NavisworksServer server)
    {
      var directContext3DService = CoordinationModelDBApplication.GetDirectContext3DService();

      var activeServers = new HashSet<Guid>(directContext3DService.GetActiveServerIds(document));
      var wasRemoved = activeServers.Remove(server.GetServerId());
      // Removal runs in the reverse order: the active list is updated first, then the server is
      // removed from the service.
      if (wasRemoved)
      {
        // Update the active server lists.
        directContext3DService.SetActiveServers(activeServers.ToList(), document);

        // Remove server from the services.
        directContext3DService.RemoveServer(server.GetServerId());
      }
    }

    /// <summary>
    /// The registry entry is dropped even when the service no longer listed the server as active.
    /// </summary>
    public static void RemoveActiveServer(Document document, NavisworksServer server)
    {
      RemoveActiveServerFromService(document, server);

      var serverList = GetListOfServers(document);
      serverList.Remove(server);
    }

    public static void RemoveServersForDocument(Document document)
    {
      var serverList = GetListOfServers(document);
      // RemoveActiveServerFromService does not touch serverList, so the loop only leaves the list
      // once the whole dictionary entry is removed below.
      foreach (var navisworksServer in serverList)
      {
        navisworksServer.DestroyServer();

        RemoveActiveServerFromService(document, navisworksServer);
      }

      // A later GetListOfServers for this document starts again with a new empty list.
      s_servers.Remove(document);
    }

    public static void CreateServersFromDocument(Document document)
    {
      var handleList = CoordinationModelDBManagement.GetHandlesFromDocument(document);
      // Returning here avoids opening a transaction with nothing to do.
      if (handleList.Count == 0) return;

      try
      {
        using (var transaction = new Transaction(document,
                 Resources.String_UpdateDirectContext3DHandleElements))
        {
          // All creations, regenerations and the count refresh share one transaction. An exception
          // is only journaled, and disposing the started, uncommitted transaction rolls back
          // whatever was done.
          transaction.Start();

          foreach (var handle in handleList)
            CreateServerFromHandleAndRegen(document, handle);

          RefreshInstanceCounts(document);

          transaction.Commit();
        }
      }
      catch (Exception exception)
      {
        CoordinationModelDBApplication.WriteJournalComment(
          "CreateServersFromDocument Exception: " +
          exception.Message);
      }
    }

    public static void CreateServersFromFileList(Document document, string serverListScript)
    {
      // The set drops repeated lines naming the same path; paths that do not exist are already
      // excluded.
      var initialNavisFiles = readInitialFilePaths(serverListScript);
      if (initialNavisFiles.Count == 0) return;

      // Each listed file is linked origin to origin; a path that matches an existing server gets
      // no new server.
      foreach (var initialNavisFile in initialNavisFiles)
      {
        var navisworksServer = CreateServerAndHandle(document, initialNavisFile,
          NavisworksLinkPositionType.OriginToOrigin);
      }
    }

    public static void AdjustInstanceCount(Document doc,
      ICollection<Element> knownAddedHandleInstances)
    {
      var serverList = GetListOfServers(doc);
      // With no servers, added instances are not reported as unassigned.
      if (serverList.Count == 0) return;

      // Remove any instances that are no longer in the document (e.g. deleted by the user)
      // and that are still referenced by the servers.
      foreach (var server in serverList)
        server.Instances.RemoveAll(instance => !instance.IsValidObject);

      // Asign new instance to the correct server.
      foreach (var handleInstance in knownAddedHandleInstances)
      {
        var newHandleInstanceTypeId = handleInstance.GetTypeId();

        var foundMatch = false;
        // The first valid server whose HandleId equals the instance's type id takes it. Servers
        // with an invalid handle never receive new instances.
        foreach (var nwServer in serverList)
          if (nwServer.HandleId == newHandleInstanceTypeId && !nwServer.IsHandleInvalid)
          {
            foundMatch = true;

            nwServer.Instances.Add(handleInstance);
            break;
          }

        if (!foundMatch)
          CoordinationModelDBApplication.WriteJournalComment(
            "Could not find which server to assign new handle instance to.");
      }
    }

    /// <summary>
    /// Returns true as soon as a modified instance belongs to a valid server but is missing from
    /// that server's list as a valid object, meaning the list is stale. Instances with no matching
    /// server never cause true.
    /// </summary>
    public static bool DetectInstanceModification(Document doc,
      ICollection<Element> knownModifiedHandleInstances)
    {
      var serverList = GetListOfServers(doc);
      foreach (var handleInstance in knownModifiedHandleInstances)
      {
        var handleInstanceTypeId = handleInstance.GetTypeId();

        var server = serverList.FirstOrDefault(s =>
          s.HandleId == handleInstanceTypeId && !s.IsHandleInvalid);
        if (server != null && server.Instances.FirstOrDefault(e =>
              e.IsValidObject && e.Id == handleInstance.Id) == null)
          return true;
      }

      return false;
    }

    // assign instances to correct server
    public static void ReassignInstances(IList<NavisworksServer> servers,
      ICollection<Element> handleInstances)
    {
      foreach (var server in servers)
      {
        // Ignore instance count updates to in-valid servers.
        if (!server.IsHandleInvalid)
        {
          // Valid servers are rebuilt from scratch from the full instance collection; invalid
          // servers keep their previous list unchanged.
          server.Instances.Clear();

          foreach (var handleInstance in handleInstances)
            if (handleInstance.GetTypeId() == server.HandleId)
              server.Instances.Add(handleInstance);
        }
      }
    }

    // Count instances on server
    public static void RefreshInstanceCounts(Document document)
    {
      var listOfServers =
        GetListOfServers(document); // returned list will be size 0 or larger, never null

      // Every handle instance in the document is passed, so the rebuilt lists reflect the whole
      // document, not just recent changes.
      var handleInstances = CoordinationModelDBManagement.GetHandleInstancesFromDocument(document);

      ReassignInstances(listOfServers, handleInstances);
    }

    private static HashSet<string> readInitialFilePaths(string serverListScript)
    {
      var filesSeen = new HashSet<string>();

      // The script is looked up in the folder of the assembly containing
      // CoordinationModelDBApplication; a missing script yields an empty set without a journal
      // entry.
      var dllPath =
        Path.GetDirectoryName(Assembly.GetAssembly(typeof(CoordinationModelDBApplication))
          .Location);

      var scriptPath = dllPath + Path.DirectorySeparatorChar + serverListScript;
      if (File.Exists(scriptPath))
        using (var sr = new StreamReader(scriptPath))
        {
          string currentLine;
          while ((currentLine = sr.ReadLine()) != null)
          {
            // Blank and whitespace-only lines are skipped, which also makes currentLine[0] below
            // safe to index.
            if (!string.IsNullOrWhiteSpace(currentLine))
            {
              CoordinationModelDBApplication.WriteJournalComment(
                "CoordinationModel script: line: " + currentLine);
              // A leading '.' is replaced by the assembly folder. For example, with dllPath C:\Add
              // and line .\m.nwd the result is C:\Add\m.nwd. Lines are not trimmed, so a line with
              // leading spaces before the dot is used as written.
              var navisFilePath = currentLine[0] == '.'
                ? dllPath + currentLine.Substring(1)
                : currentLine;
              CoordinationModelDBApplication.WriteJournalComment(
                "CoordinationModel script: navisFilePath: " + navisFilePath);

              if (File.Exists(navisFilePath))
                filesSeen.Add(navisFilePath);
              else
                CoordinationModelDBApplication.WriteJournalComment(
                  "CoordinationModel script: File doesn't exist");
            }
          }

          sr.Close();
        }

      return filesSeen;
    }
  }
}
