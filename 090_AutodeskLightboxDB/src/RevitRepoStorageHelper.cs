/*
 * Keeps Lightbox model data for each Revit document in the document's generic repository storage
 * and moves it between that storage and the in-memory Lightbox repositories. Each entity is stored
 * as a JSON string under its key, in one repository per model type. Two static maps link each
 * document to a generated Lightbox project id, and every other step looks the document up through
 * them. The singleton acts as the commit helper: CommitChanges writes a change set into the full
 * repositories and, for workshared or cloud models, also into local add, delete and modify
 * repositories, then records an undo item. DocumentOpened fills the in-memory repositories and
 * DocumentClosing drops the document's map entries. The save-to-central steps share one
 * RepositoriesMerger between PrepareForSaveToCentral and SaveToCentralSucceeded or
 * SaveToCentralFailed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;

using Autodesk.LightboxDB.WorkSharing;
using Autodesk.LightboxDB.UndoRedo;

using LightboxCoreImpl.UnitOfWork;
namespace Autodesk.LightboxDB
{
   /// <summary>
   /// Per-document commit helper; the instance state is only the save-to-central merger, while
   /// project ids and undo items live in static maps shared by all callers.
   /// </summary>
   public class RevitRepoStorageHelper : LightboxCoreImpl.UnitOfWork.IChangesCommitHelper, IGenericRepoHelper
   {
      #region Static storage
      /// <summary>
      /// Document to Lightbox project id. Entries are added, removed and rebuilt together with
      /// _DocumentsByLBId, so the two maps stay mirror images of each other.
      /// </summary>
      static Dictionary<Document, string> _LBIdByDocuments = new Dictionary<Document, string>();
      /// <summary>
      /// Reverse of _LBIdByDocuments, used to find the Revit document for a project id passed in by
      /// the Lightbox engine.
      /// </summary>
      static Dictionary<string, Document> _DocumentsByLBId = new Dictionary<string, Document>();
      /// <summary>
      /// Undo items per project id, keyed by each item's Guid. CommitChanges adds them and
      /// GetUndoItem reads them back.
      /// </summary>
      static Dictionary<string, Dictionary<Guid, GenericRepoUndoItem>> _UndoItems = new Dictionary<string, Dictionary<Guid, GenericRepoUndoItem>>();
      #endregion

      #region Singleton instance
      /// <summary>
      /// Created on the first read of Instance and then reused for the whole session.
      /// </summary>
      static RevitRepoStorageHelper _Instance = null;
      public static RevitRepoStorageHelper Instance
      {
         get { if (_Instance == null)_Instance = new RevitRepoStorageHelper(); return _Instance; }
      }
      internal bool DuringDocumentOpen{ get; set; } = false;
      #endregion
      #region Repositories
      /// <summary>
      /// These names are the storage keys passed to GetRepoData and SetRepoData. Changing one means
      /// data already stored under the old name is no longer found.
      /// </summary>
      const string _refsRepoName = "LB_References";
      const string _rulesSetsRepoName = "LB_RulesSets";
      const string _assocsRepoName = "LB_Associations";
      const string _changesRepoName = "LB_Changes";
      const string _elemsGroupsRepoName = "LB_ElementsGroups";

      const string _metaRepoName = "LB_MetaData";
      #endregion

      #region  Repository Name management
      /// <summary>
      /// Maps each of the five model types to its storage repository name. Any other T yields null,
      /// which callers pass on to GetRepoData unchecked.
      /// </summary>
      public static string GetRepoName<T>()
      {
         string repoName = null;
         if (typeof(T) == typeof(LightboxCore.Model.Association))
         {
            repoName = _assocsRepoName;
         }
         else if (typeof(T) == typeof(LightboxCore.Model.Reference))
         {
            repoName = _refsRepoName;
         }
         else if (typeof(T) == typeof(LightboxCore.Model.RulesSet))
         {
            repoName = _rulesSetsRepoName;
         }
         else if (typeof(T) == typeof(LightboxCore.Model.ChangeInfo))
         {
            repoName = _changesRepoName;
         }
         else if (typeof(T) == typeof(LightboxCore.Model.ElementsGroup))
         {
            repoName = _elemsGroupsRepoName;
         }
         return repoName;
      }
      /// <summary>
      /// Same mapping with the "_local_add" suffix, for example Reference gives
      /// "LB_References_local_add". CommitIncrementalChanges keeps entities added in workshared or
      /// cloud models here.
      /// </summary>
      public static string GetRepoName_LocalAdd<T>()
      {
         string repoName = null;
         if (typeof(T) == typeof(LightboxCore.Model.Association))
         {
            repoName = _assocsRepoName + "_local_add";
         }
         else if (typeof(T) == typeof(LightboxCore.Model.Reference))
         {
            repoName = _refsRepoName + "_local_add";
         }
         else if (typeof(T) == typeof(LightboxCore.Model.RulesSet))
         {
            repoName = _rulesSetsRepoName + "_local_add";
         }
         else if (typeof(T) == typeof(LightboxCore.Model.ChangeInfo))
         {
            repoName = _changesRepoName + "_local_add";
         }
         else if (typeof(T) == typeof(LightboxCore.Model.ElementsGroup))
         {
            repoName = _elemsGroupsRepoName + "_local_add";
         }
         return repoName;
      }

      /// <summary>
      /// Name of the repository where CommitIncrementalChanges keeps the serialized value of each
      /// removed entity that was not first added locally. Other types give null, as in GetRepoName.
      /// </summary>
      public static string GetRepoName_LocalDel<T>()
      {
         string repoName = null;
         if (typeof(T) == typeof(LightboxCore.Model.Association))
         {
            repoName = _assocsRepoName + "_local_del";
         }
         else if (typeof(T) == typeof(LightboxCore.Model.Reference))
         {
            repoName = _refsRepoName + "_local_del";
         }
         else if (typeof(T) == typeof(LightboxCore.Model.RulesSet))
         {
            repoName = _rulesSetsRepoName + "_local_del";
         }
         else if (typeof(T) == typeof(LightboxCore.Model.ChangeInfo))
         {
            repoName = _changesRepoName + "_local_del";
         }
         else if (typeof(T) == typeof(LightboxCore.Model.ElementsGroup))
         {
            repoName = _elemsGroupsRepoName + "_local_del";
         }
         return repoName;
      }
      /// <summary>
      /// Name of the repository where CommitIncrementalChanges keeps the latest value of each
      /// changed entity that was not added locally. Other types give null.
      /// </summary>
      public static string GetRepoName_LocalMod<T>()
      {
         string repoName = null;
         if (typeof(T) == typeof(LightboxCore.Model.Association))
         {
            repoName = _assocsRepoName + "_local_mod";
         }
         else if (typeof(T) == typeof(LightboxCore.Model.Reference))
         {
            repoName = _refsRepoName + "_local_mod";
         }
         else if (typeof(T) == typeof(LightboxCore.Model.RulesSet))
         {
            repoName = _rulesSetsRepoName + "_local_mod";
         }
         else if (typeof(T) == typeof(LightboxCore.Model.ChangeInfo))
         {
            repoName = _changesRepoName + "_local_mod";
         }
         else if (typeof(T) == typeof(LightboxCore.Model.ElementsGroup))
         {
            repoName = _elemsGroupsRepoName + "_local_mod";
         }
         return repoName;
      }

      /// <summary>
      /// The meta repository is created by CommitChanges with a version entry. DocumentOpened
      /// checks that it exists before trusting the stored data of a workshared model.
      /// </summary>
      public static string GetRepoName_Meta()
      {
         return _metaRepoName;
      }
      #endregion

      #region LightboxProjectId management
      /// <summary>
      /// Returns the document's project id, creating a fresh GUID string and adding it to both maps
      /// on first use. If the lookup throws, the maps are rebuilt without invalid documents and the
      /// lookup is tried once more. A new id is only created when the document has no entry, so
      /// both Add calls see keys that are not yet present.
      /// </summary>
      public static string GetOrCreateLightboxProjectId(Document doc)
      {
         string sLBProjectId = null;
         try
         {
            _LBIdByDocuments.TryGetValue(doc, out sLBProjectId);
         }
         catch (Exception)
         {
            // Drop entries for documents Revit no longer considers valid, then retry on the
            // cleaned map.
            RemoveInvalidDocEntries();
            _LBIdByDocuments.TryGetValue(doc, out sLBProjectId);
         }
         if (sLBProjectId == null)
         {
            sLBProjectId = Guid.NewGuid().ToString();
            _LBIdByDocuments.Add(doc, sLBProjectId);
            _DocumentsByLBId.Add(sLBProjectId, doc);
         }

         return sLBProjectId;
      }
      /// <summary>
      /// Rebuilds both maps, keeping only entries whose document is still a valid object and
      /// logging the rest. The new dictionaries replace the static fields instead of being edited
      /// in place, so the loop never changes the map it enumerates.
      /// </summary>
      internal static void RemoveInvalidDocEntries()
      {
         Dictionary<Document, string> dictLBIdByDocuments = new Dictionary<Document, string>();
         Dictionary<string, Document> dictDocumentsByLBId = new Dictionary<string, Document>();

         foreach (var pair in _LBIdByDocuments)
         {
            if (pair.Key.IsValidObject)
            {
               dictLBIdByDocuments.Add(pair.Key, pair.Value);
               dictDocumentsByLBId.Add(pair.Value, pair.Key);
            }
            else
            {
               Application.PostInHouseDbgInfo("Lightbox : Invalid doc entry in cache!", "Jane Roe", "28-Jan-2022", 179);
            }
         }

         _LBIdByDocuments = dictLBIdByDocuments;
         _DocumentsByLBId = dictDocumentsByLBId;
      }
      #endregion LightboxProjectId management

      #region Central Model management
      /// <summary>
      /// Returns the user-visible path of the document's central model. It returns an empty string
      /// when there is no valid path, or when the call throws; in that case the error is logged.
      /// </summary>
      public static string GetCentralModelPath(Document doc)
      {
         string centralModelPath = "";
         try
         {
            ModelPath mp = doc.GetWorksharingCentralModelPath();
            if (mp != null && mp.IsValidObject)
            {
               centralModelPath = Revit.DB.ModelPathUtils.ConvertModelPathToUserVisiblePath(mp);
            }
         }
         catch (Exception ex)
         {
            string sErrMsg = "Error obtaining central model path for file " + doc.PathName + Environment.NewLine + ex.Message;
            Application.PostInHouseDbgWarn(sErrMsg, "John Doe", "2021/10/28");
         }
         return centralModelPath;
      }

      #endregion Central Model management

      #region Data path management
      /// <summary>
      /// Derives the external data file from the central model path: a central file at
      /// dir\Tower.rvt gives dir\Tower_data.json. It returns an empty string unless the central
      /// file exists at that path, or when the path cannot be split.
      /// </summary>
      static public string GetCentralDataPath(Document doc)
      {
         string dataPath = "";
         string centralPath = GetCentralModelPath(doc);
         if (!string.IsNullOrEmpty(centralPath) && File.Exists(centralPath))
         {
            try
            {
               string dir = Path.GetDirectoryName(centralPath);
               string sPartName = Path.GetFileNameWithoutExtension(centralPath);
               sPartName += "_data.json";
               dataPath = Path.Combine(Path.GetDirectoryName(centralPath), sPartName);
            }
            catch (Exception ex)
            {
               string sErrMsg = "Error obtaining data path for file " + centralPath + Environment.NewLine + ex.Message;
               Application.PostInHouseDbgWarn(sErrMsg, "John Doe", "2021/10/28");
            }
         }
         return dataPath;
      }
      #endregion

      #region Events Handling

      /// <summary>
      /// Returns the document registered under the project id, or null when the id is unknown. If
      /// the lookup throws, the maps are cleaned and the lookup is tried once more.
      /// </summary>
      public static Document GetRevitDocument(string lightboxProjectId)
      {
         Document doc = null;
         try
         {
            _DocumentsByLBId.TryGetValue(lightboxProjectId, out doc);
         }
         catch(Exception) 
         {
            RemoveInvalidDocEntries();
            _DocumentsByLBId.TryGetValue(lightboxProjectId, out doc);
         }
         return doc;
      }
      /// <summary>
      /// Called when a document closes; removes its cache entries, retrying once after dropping
      /// invalid documents if the first attempt throws.
      /// </summary>
      public static void DocumentClosing(Document rvtDoc)
      {
         try
         {
            RemoveDocCacheData(rvtDoc);
         }
         catch (Exception)
         {
            RemoveInvalidDocEntries();
            RemoveDocCacheData(rvtDoc);
         }
      }
      /// <summary>
      /// Only acts when the document has a project id. It then also removes the ids of its linked
      /// documents, so that a link opened through this host gets a new id next time. Linked
      /// documents that never got an id are skipped.
      /// </summary>
      private static void RemoveDocCacheData(Document rvtDoc)
      {
         string sLbProjId = null;
         _LBIdByDocuments.TryGetValue(rvtDoc, out sLbProjId);
         if (sLbProjId != null)
         {
            // clear linked docs mappings 
            var linkDocs = GetLinkedDocs(rvtDoc);
            if (linkDocs != null)
            {
               foreach (Document linkDoc in linkDocs)
               {
                  string sLinkLbProjId = null;
                  if (_LBIdByDocuments.TryGetValue(linkDoc, out sLinkLbProjId) && sLinkLbProjId != null)
                  {
                     _LBIdByDocuments.Remove(linkDoc);
                     _DocumentsByLBId.Remove(sLinkLbProjId);
                  }
               }
            }
            _LBIdByDocuments.Remove(rvtDoc);
            _DocumentsByLBId.Remove(sLbProjId);
         }
      }

      /// <summary>
      /// Collects the documents behind every RevitLinkInstance in the model. Instances without a
      /// loaded link document are skipped, and the set keeps one entry when several instances show
      /// the same link.
      /// </summary>
      public static HashSet<Document> GetLinkedDocs(Document rvtDoc)
      {
         HashSet<Document> linkedDocSet = new HashSet<Document>();

         FilteredElementCollector coll = new FilteredElementCollector(rvtDoc);
         if (coll == null)
         {
            return linkedDocSet;
         }

         coll.OfClass(typeof(RevitLinkInstance));
         var linkInstances = from RevitLinkInstance linkInstance in coll  select linkInstance;
         var elts = linkInstances.ToList();
         foreach (RevitLinkInstance revitLinkInstance in elts)
         {
            if (revitLinkInstance != null)
            {
               Document linkDoc = revitLinkInstance.GetLinkDocument();
               if (linkDoc != null)
               {
                  linkedDocSet.Add(linkDoc);
               }
            }
         }
         return linkedDocSet;
      }
      /// <summary>
      /// Treats the presence of the References repository in storage as the sign that Lightbox data
      /// was saved in the document.
      /// </summary>
      static bool  LBDataInRepo(GenericRepoLocalStorage grls)
      {
         bool okData = true;
         string repoName = GetRepoName<LightboxCore.Model.Reference>();
         GenericRepo grepo = grls.GetRepoData(repoName);
         if (grepo == null)
         {
            okData = false;
         }

         return okData;
      }
      /// <summary>
      /// Loads one model type from storage into the engine repository for the project. Each stored
      /// JSON value is deserialized and added with InternalAdd, and null results are skipped.
      /// Nothing happens when the engine repository does not expose IInternalRepoSetup or the
      /// stored repository is missing. A deserialization error stops the rest of that type; entries
      /// added before the error stay in place, and the error is logged.
      /// </summary>
      public static void InitRepo<T>(GenericRepoLocalStorage grls, string strLBProjectId)
      {
         LightboxCoreImpl.MemoryRepositoryImpl.IInternalRepoSetup<T> repo = LightboxCore.Engine.GetRepository<T>(strLBProjectId) as LightboxCoreImpl.MemoryRepositoryImpl.IInternalRepoSetup<T>;
         if (repo != null)
         {

            string repoName = RevitRepoStorageHelper.GetRepoName<T>();
            GenericRepo grepo = grls.GetRepoData(repoName);
            if (grepo != null)
            {
               try
               {
                  foreach (var entry in grepo)
                  {
                     T t = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(entry.Value);
                     if (t != null)
                     {
                        repo.InternalAdd(t);
                     }
                  }
               }
               catch (Exception ex)
               {
                  string sErrMsg = "Cannot initialiaze " + repoName + Environment.NewLine + ex.Message;
                  Application.PostInHouseDbgWarn(sErrMsg, "Alex Smith", "2021/08/04");
               }
            }
         }
      }
      /// <summary>
      /// Adds the given entities to the engine repository for the project; a null array, as left by
      /// fillLBData for an empty type, adds nothing.
      /// </summary>
      public static void InitRepo<T>(T[] data, string strLBProjectId)
      {
         if (data != null)
         {
            LightboxCoreImpl.MemoryRepositoryImpl.IInternalRepoSetup<T> repo = LightboxCore.Engine.GetRepository<T>(strLBProjectId) as LightboxCoreImpl.MemoryRepositoryImpl.IInternalRepoSetup<T>;
            if (repo != null)
            {
               foreach (T t in data)
               {
                  repo.InternalAdd(t);
               }
            }
         }
      }
      /// <summary>
      /// Opening sequence: get storage, get or create the project id, fill the engine repositories,
      /// then ask for a schedules update if any associations are stored. Nothing happens when the
      /// document has no generic storage.
      /// </summary>
      public static void DocumentOpened(Document rvtDoc)
      {

         GenericRepoLocalStorage grls =   GenericRepoLocalStorage.GetGenericRepoLocalStorage(rvtDoc);
         if (grls != null)
         {
            // this function will be called twice on save as -1 for renaming the old one and 2 for the new one. 
            // In this case we want to create a new Lightbox project id
            string sLBProjId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(rvtDoc); 
            // read data from local storage
            if (rvtDoc.IsWorkshared && Application.IsDebugModeSet("Lightbox_SaveCentralDataExternally"))
            {
               string repoName = GetRepoName_Meta();
               GenericRepo grepo = grls.GetRepoData(repoName);
               if (grepo != null)
               {
                  // References are stored, so storage is complete and is read directly.
                  if (LBDataInRepo(grls))
                  {
                     ReadLBDataFromGRLS(grls, sLBProjId);
                  }
                  else
                  {
                     // regenerate Lightbox data if the central file was loaded without Lightbox data.
                     ReadLBDataFromFile(rvtDoc);
                     // WriteLBDataToGRLS calls SetRepoData for each type. Running it inside this
                     // transaction commits the regenerated data to the document.
                     using (Transaction trans = new Transaction(rvtDoc, Autodesk.LightboxDB.Properties.Resources.String_UpdateLBData))
                     {
                        trans.Start();
                        WriteLBDataToGRLS(grls, sLBProjId);
                        trans.Commit();
                     }
                  }
               }
            }
            else
            {
               // Normal path: storage is the only source of Lightbox data.
               ReadLBDataFromGRLS(grls, sLBProjId);
            }

            // refresh Lightbox file 
            // distpatch external command
            string repoNameA = GetRepoName<LightboxCore.Model.Association>();
            // A schedules update is only requested when at least one association is stored.
            GenericRepo repoA = grls.GetRepoData(repoNameA);
            if (repoA != null && repoA.Any())
            {
               Autodesk.Revit.DB.LightboxClientManager.GetInstance().RequestSchedulesUpdateAfterDocumentOpen(rvtDoc);
            }
         }
      }
      #endregion

      #region IChangesCommitHelper implementation
      /// <summary>
      /// Applies one model type's changes to its full storage repository: removals, then additions,
      /// then modifications with their new value. Because removals come first, a key in both lists
      /// is removed before it is added again. Each step is written as op &amp;&amp; allChangesSaved
      /// so the operation still runs after an earlier failure, and any failure makes the result
      /// false. A change set with nothing for T leaves storage untouched.
      /// </summary>
      bool CommitFinalChanges<T>(GenericRepoLocalStorage grls, LightboxCoreImpl.UnitOfWork.ChangeSet cs) where T : class
      {
         bool allChangesSaved = true;
         string repoName = GetRepoName<T>();

         LightboxCoreImpl.UnitOfWork.RepoData<T> rd = cs.GetRepoData<T>();
         if (rd.Any())
         {
            GenericRepo grepo = grls.GetRepoData(repoName);
            if (grepo != null)
            {
               // remove values first
               foreach (var pair in rd.EntsRemoved)
               {
                  allChangesSaved = grepo.Remove(pair.Key) && allChangesSaved;
               }
               // add new ones
               foreach (var pair in rd.EntsAdded)
               {
                  string res = Newtonsoft.Json.JsonConvert.SerializeObject(pair.Value);
                  if (res != null)
                  allChangesSaved = grepo.Add(pair.Key, res) && allChangesSaved;
               }
               // update modified ones
               foreach (var pair in rd.EntsModified)
               {
                  string res = Newtonsoft.Json.JsonConvert.SerializeObject(pair.Value.New);
                  if (res != null)
                     allChangesSaved = grepo.AddOrUpdate(pair.Key, res) && allChangesSaved;
               }
            }
            else
            {
               // With no stored repository there is nothing to remove or update. Such entries are
               // reported as a failure and dropped, and the repository is created from the added
               // entities only.
               if (rd.EntsRemoved.Any() ||  rd.EntsModified.Any() )
               {
                  Application.PostInHouseDbgWarn("Found modified or deleted entities for uninitialized repository.", "Sam Jones", "2021/10/01");
                  allChangesSaved = false;
               }

               Dictionary<string, string> dict = new Dictionary<string, string>();
               foreach (var pair in rd.EntsAdded)
               {
                  string res = Newtonsoft.Json.JsonConvert.SerializeObject(pair.Value);
                  if (res != null)
                     dict[pair.Key] = res;
               }

               grls.SetRepoData(repoName, dict);
            }
         }

         return allChangesSaved;

      }

      /// <summary>
      /// Tracks the net changes of this model type since the stored state, using three
      /// repositories: local add, local delete and local modify. Each repository is created empty
      /// on first use. The result is the AND of every Add, AddOrUpdate and Remove call whose result
      /// is checked, and nothing is done when the change set has nothing for T.
      /// </summary>
      bool CommitIncrementalChanges<T>(GenericRepoLocalStorage grls, LightboxCoreImpl.UnitOfWork.ChangeSet cs) where T : class
      {
         bool allChangesSaved = true;
         string repoNameLocAdd = GetRepoName_LocalAdd<T>();
         string repoNameLocDel = GetRepoName_LocalDel<T>();
         string repoNameLocMod = GetRepoName_LocalMod<T>();

         LightboxCoreImpl.UnitOfWork.RepoData<T> rd = cs.GetRepoData<T>();
         if (rd.Any())
         {
            GenericRepo grepoLocAdd = grls.GetRepoData(repoNameLocAdd);
            GenericRepo grepoLocDel = grls.GetRepoData(repoNameLocDel);
            GenericRepo grepoLocMod = grls.GetRepoData(repoNameLocMod);
            if (grepoLocAdd == null)
            {
               var init = new Dictionary<string, string>();
               grls.SetRepoData(repoNameLocAdd, init);
               grepoLocAdd = grls.GetRepoData(repoNameLocAdd);
               if (grepoLocAdd == null)
               {
                  Application.PostInHouseDbgWarn("failed to initialize local changes repository.", "Sam Jones", "2021/10/01");
               }

            }
            if (grepoLocDel == null)
            {
               var init = new Dictionary<string, string>();
               grls.SetRepoData(repoNameLocDel, init);
               grepoLocDel = grls.GetRepoData(repoNameLocDel);
               if (grepoLocDel == null)
               {
                  Application.PostInHouseDbgWarn("failed to initialize local changes repository.", "Sam Jones", "2021/10/01");
               }
            }
            if (grepoLocMod == null)
            {
               var init = new Dictionary<string, string>();
               grls.SetRepoData(repoNameLocMod, init);
               grepoLocMod = grls.GetRepoData(repoNameLocMod);
               if (grepoLocMod == null)
               {
                  Application.PostInHouseDbgWarn("failed to initialize local changes repository.", "Sam Jones", "2021/10/01");
               }
            }

            // temp receives the stored JSON from each Find; only the local delete lookup in the
            // additions loop uses the value.
            string temp = null;
            // remove values first
            foreach (var pair in rd.EntsRemoved)
            {
               // An entity added locally and then removed cancels out: the local add record goes
               // and no delete is recorded.
               if (grepoLocAdd.Find(pair.Key, ref temp))
               {
                  // the entity was added in current session.
                  allChangesSaved = grepoLocAdd.Remove(pair.Key) && allChangesSaved;
               }
               else
               {
                  // Otherwise any pending modification is replaced by a delete record holding the
                  // removed value, so the entity is tracked in only one of the three repositories.
                  grepoLocMod.Remove(pair.Key);
                  // store the deletion info
                  string res = Newtonsoft.Json.JsonConvert.SerializeObject(pair.Value);
                  if (res != null)
                     allChangesSaved = grepoLocDel.Add(pair.Key, res) && allChangesSaved;
               }
            }
            // add new ones
            foreach (var pair in rd.EntsAdded)
            {
               string res = Newtonsoft.Json.JsonConvert.SerializeObject(pair.Value);
               if (res != null)
               {
                  // Re-adding a key that was deleted locally removes the delete record. It is
                  // recorded as a modification only when the new JSON differs from the deleted
                  // JSON. For example, deleting A and adding back an identical A leaves no record
                  // at all.
                  if (grepoLocDel.Find(pair.Key, ref temp))
                  {
                     grepoLocDel.Remove(pair.Key);
                     if (temp.CompareTo(res) != 0)
                     {
                        allChangesSaved = grepoLocMod.Add(pair.Key, res) && allChangesSaved;
                     }
                  }
                  else
                  {
                     // A key already marked as modified stays a modification with the new value;
                     // otherwise it becomes a local add.
                     if (grepoLocMod.Find(pair.Key, ref temp))
                     {
                        allChangesSaved = grepoLocMod.AddOrUpdate(pair.Key, res) && allChangesSaved;
                     }
                     else
                     {
                        allChangesSaved = grepoLocAdd.AddOrUpdate(pair.Key, res) && allChangesSaved;
                     }
                  }
               }
            }
            // update modified ones
            foreach (var pair in rd.EntsModified)
            {
               // A modification of a key that has a delete record is only logged; the update below
               // still runs.
               if (grepoLocDel.Find(pair.Key, ref temp))
               {
                  Application.PostInHouseDbgWarn("We are modifying a deleted entity.", "Sam Jones", "2021/10/01");
               }
               string res = Newtonsoft.Json.JsonConvert.SerializeObject(pair.Value.New);
               if (res != null)
               {
                  // Entities added locally keep being tracked as additions with their newest
                  // value; all others are tracked as modifications.
                  if (grepoLocAdd.Find(pair.Key, ref temp))
                  {
                     allChangesSaved = grepoLocAdd.AddOrUpdate(pair.Key, res) && allChangesSaved;
                  }
                  else
                  {
                     allChangesSaved = grepoLocMod.AddOrUpdate(pair.Key, res) && allChangesSaved;
                  }
               }
            }
         }

         return allChangesSaved;
      }

      /// <summary>
      /// Writes a change set for the project to its document and returns true only if every storage
      /// operation succeeded. It returns false when the set is empty, the project id maps to no
      /// document, or the document has no storage. When a document is found, the associations
      /// broadcast and the UI notification run even if storage is missing.
      /// </summary>
      public bool CommitChanges(string strLightboxProjectId, LightboxCoreImpl.UnitOfWork.ChangeSet cs, bool bAddUndoInfo)
      {
         bool allChangesSaved = false;
         if(cs.Any())
         {
            // find doc in Revit.
            Document doc = GetRevitDocument(strLightboxProjectId);
            if (doc != null)
            {
               GenericRepoLocalStorage grls = GenericRepoLocalStorage.GetGenericRepoLocalStorage(doc);
               if (grls != null)
               {
                  // check if grls contains meta data 
                  string repoName = GetRepoName_Meta();
                  GenericRepo grepo = grls.GetRepoData(repoName);
                  // The meta repository is created on the first commit, so that later opens see
                  // the document as holding Lightbox data.
                  if (grepo == null)
                  {
                     Dictionary<string, string> init = new Dictionary<string, string>();
                     init["LB_Version"] = "1"; // the string was added as a unique key (if you need to do so for repo init.
                     grls.SetRepoData(repoName, init);
                     grepo = grls.GetRepoData(repoName);
                     if(grepo == null)
                     { 
                        Application.PostInHouseDbgWarn("failed to initialize meta data repository.", "John Doe", "2021/11/03"); 
                     }
                  }
                  // try to store data on the fly 
                  allChangesSaved = true;
                  // Workshared and cloud models also record net local changes; every model keeps
                  // the full repositories up to date.
                  if (doc.IsWorkshared || doc.IsModelInCloud )
                  { 
                     allChangesSaved = CommitIncrementalChanges<LightboxCore.Model.Reference>(grls, cs) && allChangesSaved;
                     allChangesSaved = CommitIncrementalChanges<LightboxCore.Model.Association>(grls, cs) && allChangesSaved;
                     allChangesSaved = CommitIncrementalChanges<LightboxCore.Model.RulesSet>(grls, cs) && allChangesSaved;
                     allChangesSaved = CommitIncrementalChanges<LightboxCore.Model.ChangeInfo>(grls, cs) && allChangesSaved;
                     allChangesSaved = CommitIncrementalChanges<LightboxCore.Model.ElementsGroup>(grls, cs) && allChangesSaved;
                  }

                  allChangesSaved = CommitFinalChanges<LightboxCore.Model.Reference>(grls, cs) && allChangesSaved;
                  allChangesSaved = CommitFinalChanges<LightboxCore.Model.Association>(grls, cs) && allChangesSaved;
                  allChangesSaved = CommitFinalChanges<LightboxCore.Model.RulesSet>(grls, cs) && allChangesSaved;
                  allChangesSaved = CommitFinalChanges<LightboxCore.Model.ChangeInfo>(grls, cs) && allChangesSaved;
                  allChangesSaved = CommitFinalChanges<LightboxCore.Model.ElementsGroup>(grls, cs) && allChangesSaved;

                  // store undo item.
                  if (bAddUndoInfo)
                  {
                     // find undo item collection.
                     Dictionary<Guid, GenericRepoUndoItem> itemCollection = null;
                     _UndoItems.TryGetValue(strLightboxProjectId, out itemCollection);
                     if (itemCollection == null)
                     {
                        // create collection .
                        itemCollection = new Dictionary<Guid, GenericRepoUndoItem>();
                        _UndoItems[strLightboxProjectId] = itemCollection;
                     }
                     // create undo item 
                     GenericRepoUndoItem gri = new GenericRepoUndoItem(strLightboxProjectId, cs);
                     itemCollection[gri.Id] = gri;
                     grls.RegisterUndoInfo(gri.Id);

                     // In permissive mode the workshared protection request is only made when the
                     // set changes ChangeInfo entities; otherwise every recorded commit on a
                     // workshared or cloud model makes it.
                     bool bPermissive_WkShare = Application.IsDebugModeSet("Lightbox_Permissive_WkShare");
                     if (doc.IsWorkshared || doc.IsModelInCloud)
                     {
                        if(bPermissive_WkShare)
                        { 
                           LightboxCoreImpl.UnitOfWork.RepoData<LightboxCore.Model.ChangeInfo> changes = cs.GetRepoData<LightboxCore.Model.ChangeInfo>();
                           if(changes != null && changes.Any())
                           {
                              grls.RequestWorkSharingProtectionOfSensitiveData();
                           }
                        }
                        else
                        {
                           grls.RequestWorkSharingProtectionOfSensitiveData(); // risking memory blow up.
                        }
                     }
                  }

                  if (!allChangesSaved)
                  {
                     Application.PostInHouseDbgWarn("Failed to strore Lightbox data changes (in Revit)", "Sam Jones", "2022/Jan/05");
                  }
               }

               // broadcast new state of storage
               RevitAssociationsHelper.AssociationsRepoUpdated(doc, cs);
               // dispatch internally - call UiProxy to have lightbox file updated!
               LightboxClientManager.GetInstance().UIProxyAssocs?.LighboxReposUpdated(strLightboxProjectId);
            }
         }
         return allChangesSaved;
      }

      /// <summary>
      /// Interface overload; always records undo information.
      /// </summary>
      public void CommitChanges(string strLightboxProjectId, LightboxCoreImpl.UnitOfWork.ChangeSet cs)
      {
         CommitChanges(strLightboxProjectId, cs, true);
      }

      /// <summary>
      /// Undoes by committing the inverse change set without recording undo information, so undoing
      /// does not create a new undo item. An empty set returns false.
      /// </summary>
      public bool UndoChanges(string strLightboxProjectId, LightboxCoreImpl.UnitOfWork.ChangeSet cs)
      {
         bool allChangesSaved = false;

         if (cs.Any())
         {
            LightboxCoreImpl.UnitOfWork.ChangeSet csInverse = cs.GetInverse();
            allChangesSaved = CommitChanges(strLightboxProjectId, csInverse, false);
         }

         return allChangesSaved;
      }

      /// <summary>
      /// Resolves the document's project id and returns the undo item with that Guid, or null. An
      /// unknown document gets a fresh id here, which has no items, so the result is null.
      /// </summary>
      internal GenericRepoUndoItem GetUndoItem(Document doc, Guid id)
      {
         GenericRepoUndoItem retVal = null;
         // find Lightbox project id 
         string sLightboxProjId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc);

         Dictionary<Guid, GenericRepoUndoItem> dict = null;
         _UndoItems.TryGetValue(sLightboxProjId, out dict);
         if(dict != null)
         { 
            dict.TryGetValue(id, out retVal);
         }

         return retVal;
      }
      #endregion  

      #region Repo init helper method
      /// <summary>
      /// Loads all five model types from storage into the project's engine repositories.
      /// </summary>
      public static void ReadLBDataFromGRLS(GenericRepoLocalStorage grls, string strLBProjectId)
      {
         InitRepo<LightboxCore.Model.Association>(grls, strLBProjectId);
         InitRepo<LightboxCore.Model.Reference>(grls, strLBProjectId);
         InitRepo<LightboxCore.Model.RulesSet>(grls, strLBProjectId);
         InitRepo<LightboxCore.Model.ChangeInfo>(grls, strLBProjectId);
         InitRepo<LightboxCore.Model.ElementsGroup>(grls, strLBProjectId);
      }
      /// <summary>
      /// Writes all five engine repositories to storage. A type whose storage repository already
      /// exists is reported as a failure by CommitRepo2GRLS and left untouched.
      /// </summary>
      public static void WriteLBDataToGRLS(GenericRepoLocalStorage grls, string strLBProjectId)
      {
         SaveLBData<LightboxCore.Model.Association>(grls, strLBProjectId);
         SaveLBData<LightboxCore.Model.Reference>(grls, strLBProjectId);
         SaveLBData<LightboxCore.Model.RulesSet>(grls, strLBProjectId);
         SaveLBData<LightboxCore.Model.ChangeInfo>(grls, strLBProjectId);
         SaveLBData<LightboxCore.Model.ElementsGroup>(grls, strLBProjectId);
      }
      /// <summary>
      /// LBData object.
      /// </summary>
      public struct LBData
      {
         /// <summary>
         /// Shape of the external data file. Newtonsoft uses these field names as the JSON property
         /// names, so renaming one stops existing files from loading that type. A null array means
         /// the type had no entities.
         /// </summary>
         public LightboxCore.Model.Association[] assocs;
         public LightboxCore.Model.Reference[] refs;
         public LightboxCore.Model.RulesSet[] rules;
         public LightboxCore.Model.ChangeInfo[] changes;
         public LightboxCore.Model.ElementsGroup[] groups;
      };
      /// <summary>
      /// Reads the external data file into the document's engine repositories and returns true only
      /// when the file was deserialized. A missing file, a read or parse error, or a file holding
      /// null loads nothing and returns false.
      /// </summary>
      public static bool ReadLBDataFromFile(Document doc)
      {
         bool ok = false;
         string strLbId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc);
         LBData? lbDataContainer = null;
         string dataPath = GetCentralDataPath(doc);
         if (!string.IsNullOrEmpty(dataPath) && File.Exists(dataPath))
         {
            try
            {
               using (StreamReader file = new StreamReader(dataPath))
               {
                  Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();
                  lbDataContainer = (LBData?)serializer.Deserialize(file, typeof(LBData));
               }
            }
            catch (Exception ex)
            {
               string sErrMsg = "Error reading Lightbox data from file " + dataPath + Environment.NewLine + ex.Message;
               Application.PostInHouseDbgWarn(sErrMsg, "John Doe", "2021/10/28");
            }
         }
         if (lbDataContainer.HasValue)
         {
            InitRepo<LightboxCore.Model.Association>(lbDataContainer?.assocs, strLbId);
            InitRepo<LightboxCore.Model.Reference>(lbDataContainer?.refs, strLbId);
            InitRepo<LightboxCore.Model.RulesSet>(lbDataContainer?.rules, strLbId);
            InitRepo<LightboxCore.Model.ChangeInfo>(lbDataContainer?.changes, strLbId);
            InitRepo<LightboxCore.Model.ElementsGroup>(lbDataContainer?.groups, strLbId);
            ok = true;
         }
         return ok;
      }
      /// <summary>
      /// Snapshots the five engine repositories into the external data file, replacing any existing
      /// file. It does nothing when there is no data path, which requires an existing central file.
      /// Write errors are logged.
      /// </summary>
      public static void WriteLBDataToFile(Document doc)
      {
         string dataPath = GetCentralDataPath(doc);
         if (!string.IsNullOrEmpty(dataPath))
         {
            LBData lbDataContainer = new LBData();
            string strLbId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc);
            fillLBData(out lbDataContainer.assocs, strLbId);
            fillLBData(out lbDataContainer.refs, strLbId);
            fillLBData(out lbDataContainer.rules, strLbId);
            fillLBData(out lbDataContainer.changes, strLbId);
            fillLBData(out lbDataContainer.groups, strLbId);
            try
            {
               using (StreamWriter file = new StreamWriter(dataPath, false))
               {
                  Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();
                  serializer.Serialize(file, lbDataContainer);
               }
            }
            catch (Exception ex)
            {
               string sErrMsg = "Error saving Lightbox data to file " + dataPath + Environment.NewLine + ex.Message;
               Application.PostInHouseDbgWarn(sErrMsg, "John Doe", "2021/10/28");
            }
         }

      }

      /// <summary>
      /// Copies the repository into a new array sized by Count. The array stays null when the
      /// repository is missing or empty.
      /// </summary>
      static void fillLBData<T>(out T[] data, string strLbId)
      {
         data = null;
         LightboxCore.Repository.IRepository<T> repo = LightboxCore.Engine.GetRepository<T>(strLbId);
         if (repo != null && repo.Count() > 0)
         {
            data = new T[repo.Count()];
            int i = 0;
            foreach (T t in repo)
            {
               data[i++] = t;
            }
         }
      }
      /// <summary>
      /// Writes one type's engine repository to storage, ignoring the success flag.
      /// </summary>
      static void SaveLBData<T>(GenericRepoLocalStorage grls, string strLbId)
      {
         LightboxCore.Repository.IRepository<T> repo = LightboxCore.Engine.GetRepository<T>(strLbId);

         CommitRepo2GRLS(repo, grls);
      }

      /// <summary>
      /// Creates the storage repository for T from the whole engine repository, keyed by each
      /// entity's core hash. It only writes when no repository of that name exists yet; otherwise
      /// it logs and returns false. Entities with equal hashes keep the last one's JSON. A null or
      /// empty repository writes nothing and returns true.
      /// </summary>
      public static bool CommitRepo2GRLS<T>(LightboxCore.Repository.IRepository<T> repo, GenericRepoLocalStorage grls)
      {
         bool allChangesSaved = true;
         if (repo != null && repo.Count() > 0)
         {
            string repoName = GetRepoName<T>();
            GenericRepo grepo = grls.GetRepoData(repoName);
            if (grepo != null)
            {
               Application.PostInHouseDbgWarn("Unexpected repository state", "Sam Jones", "2021/10/01");
               allChangesSaved = false;
            }
            else
            {
               Dictionary<string, string> dict = new Dictionary<string, string>();

               foreach (T t in repo)
               {
                  // hash it to produce a unique id
                  string g = ChangeSet.GetCoreHash(t);
                  string res = Newtonsoft.Json.JsonConvert.SerializeObject(t);
                  if (res != null)
                     dict[g] = res;
               }

               grls.SetRepoData(repoName, dict);
            }
         }
         return allChangesSaved;
      }
      #endregion Repo init helper method

      #region Merge Into Self
      /// <summary>
      /// Merges the central storage into this document's Lightbox data through RepositoriesMerger,
      /// under the document's project id.
      /// </summary>
      public void MergeIntoSelf(Document doc, GenericRepoLocalStorage centralRepo, ISet<ElementId> idsToDelFromOther)
      {
         RepositoriesMerger rm = new RepositoriesMerger(doc, centralRepo);
         string sLBProjectId = GetOrCreateLightboxProjectId(doc);
         rm.MergeIntoSelf(doc, sLBProjectId, idsToDelFromOther );
      }
      #endregion Merge Into Self

      #region  Save To Central Handling
      /// <summary>
      /// temporary helper 
      /// </summary>
      RepositoriesMerger _rmSTCHelper = null;
      /// <summary>
      /// Backs up the local Lightbox data and then hides it before synchronizing with central. The
      /// hide flag is off only in external-data mode. The merger is kept so that a failed save can
      /// restore the backup; a helper left from an earlier call is logged and replaced.
      /// </summary>
      public void PrepareForSaveToCentral(Document doc)
      {
         if(_rmSTCHelper != null)
         {
            Application.PostInHouseDbgWarn("Revit repository Sync To Central Helper is already initialized.", "Sam Jones", "2021/10/01");
         }

         bool bHideDataInRevit = !Application.IsDebugModeSet("Lightbox_SaveCentralDataExternally");
         _rmSTCHelper = new RepositoriesMerger(doc, null);
         _rmSTCHelper.BackupLocalData(bHideDataInRevit);
         _rmSTCHelper.HideLocalData(bHideDataInRevit);

      }
      /// <summary>
      /// After a successful save the backup is dropped and local data is hidden through a new
      /// merger, whatever mode is set. In external-data mode the data file next to the central
      /// model is then rewritten.
      /// </summary>
      public void SaveToCentralSucceeded(Document doc)
      {
         _rmSTCHelper = null;
         RepositoriesMerger rm = new RepositoriesMerger(doc, null);
         rm.HideLocalData(true);

         if (Application.IsDebugModeSet("Lightbox_SaveCentralDataExternally"))
         {
            WriteLBDataToFile(doc);
         }
      }
      /// <summary>
      /// Restores the data backed up by PrepareForSaveToCentral and clears the helper. Without a
      /// prior prepare call it does nothing.
      /// </summary>
      public void SaveToCentralFailed(Document doc)
      {
         // undo changes
         if(_rmSTCHelper != null)
         {
            _rmSTCHelper.LoadLocalData();
            _rmSTCHelper = null;
         }
      }
      #endregion
   }
}
