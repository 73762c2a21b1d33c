/*
 * Merges locally recorded Lightbox changes into the central Lightbox data of a worksharing Revit
 * document, and keeps copies of local data while it is hidden and reloaded. MergeIntoSelf loads
 * central data into the engine's in-memory repositories for a named repo and prunes associations
 * whose elements were deleted elsewhere. It then reads the local add, modify and delete change
 * sets for five item types and applies them in a fixed order, remapping ids across types. Finally
 * it clears the local base repos and writes the merged central repos into local storage.
 * BackupLocalData, HideLocalData and LoadLocalData share the backup dictionary fields, so a backup
 * has to be taken before hiding for LoadLocalData to put the data back. All storage access goes
 * through GenericRepoLocalStorage, which holds keyed string entries per repo name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using LightboxCore;
using LightboxCore.Model;
using LightboxCore.Repository;
using Newtonsoft.Json;
using Reference = LightboxCore.Model.Reference;

namespace Autodesk.LightboxDB.WorkSharing
{
  /// <summary>
  /// Merge local repositories with central ones
  /// </summary>
  class RepositoriesMerger
  {
    /// <summary>
    /// Storage attached to the document given to the constructor. It is read for local change sets
    /// and backups, then cleared after a merge and rewritten with the merged central repos. When it
    /// is null, MergeIntoSelf only prunes the in-memory central data.
    /// </summary>
    GenericRepoLocalStorage _localStorage                  = null;
    /// <summary>
    /// Storage supplied by the caller that holds central data; MergeIntoSelf returns at once when
    /// it is null.
    /// </summary>
    GenericRepoLocalStorage _centralStorage                = null;
    /// <summary>
    /// In-memory central repositories fetched from the engine by repo name in MergeIntoSelf; the
    /// merge edits them in place and commits them at the end.
    /// </summary>
    IAssociationsRepository
                            _assocCentral                  = null;
    IReferencesRepository   _refsCentral                   = null;
    IRulesSetsRepository    _rulesCentral                  = null;
    IChangesRepository      _changesCentral                = null;
    IElementsGroupsRepository
                            _elemsGroupsCentral            = null;    
    /// <summary>
    /// Local change sets per item type, filled by LoadLocalChanges from the add, modify and delete
    /// repos in local storage. Their items are edited in place when ids are remapped, so later
    /// merge steps see the remapped ids.
    /// </summary>
    LocalChangesRepo<Association>     _assocAdd           = null;
    LocalChangesRepo<Association>     _assocMod           = null;
    LocalChangesRepo<Association>     _assocDel           = null;
    LocalChangesRepo<Reference>       _refAdd             = null;
    LocalChangesRepo<Reference>       _refMod             = null;
    LocalChangesRepo<Reference>       _refDel             = null;
    LocalChangesRepo<RulesSet>        _rsAdd              = null;
    LocalChangesRepo<RulesSet>        _rsMod              = null;
    LocalChangesRepo<RulesSet>        _rsDel              = null;
    LocalChangesRepo<ChangeInfo>      _ciAdd              = null;
    LocalChangesRepo<ChangeInfo>      _ciMod              = null;
    LocalChangesRepo<ChangeInfo>      _ciDel              = null;
    LocalChangesRepo<ElementsGroup>   _egAdd              = null;
    LocalChangesRepo<ElementsGroup>   _egMod              = null;
    LocalChangesRepo<ElementsGroup>   _egDel              = null;
    
    /// <summary>
    /// Raw copies of the whole local repo per type, taken by BackupLocalLBRepos and written back by
    /// RestoreLocalData. Each is null when its repo was absent at backup time, and restore then
    /// skips it.
    /// </summary>
    Dictionary<string, string>        _backupAssoc        = null;
    Dictionary<string, string>        _backupRef          = null;
    Dictionary<string, string>        _backupRS           = null;
    Dictionary<string, string>        _backupCI           = null;
    Dictionary<string, string>        _backupEG           = null;
    
    /// <summary>
    /// Raw copies of the local add, modify and delete change repos per type, taken by
    /// BackupLocalChanges and written back by RestoreLocalChanges. A null entry means that repo was
    /// absent and is not restored.
    /// </summary>
    Dictionary<string, string>        _backupAssocAdd     = null;
    Dictionary<string, string>        _backupAssocMod     = null;
    Dictionary<string, string>        _backupAssocDel     = null;
    Dictionary<string, string>        _backupRefAdd       = null;
    Dictionary<string, string>        _backupRefMod       = null;
    Dictionary<string, string>        _backupRefDel       = null;
    Dictionary<string, string>        _backupRSAdd        = null;
    Dictionary<string, string>        _backupRSMod        = null;
    Dictionary<string, string>        _backupRSDel        = null;
    Dictionary<string, string>        _backupCIAdd        = null;
    Dictionary<string, string>        _backupCIMod        = null;
    Dictionary<string, string>        _backupCIDel        = null;
    Dictionary<string, string>        _backupEGAdd        = null;
    Dictionary<string, string>        _backupEGMod        = null;
    Dictionary<string, string>        _backupEGDel        = null;
    
    #region Constructor
    /// <summary>
    /// Only stores the two storages. The central repositories and change sets stay null until
    /// MergeIntoSelf runs.
    /// </summary>
    public RepositoriesMerger(Document doc, GenericRepoLocalStorage centralStorage)
    {
      // Init
      _localStorage = GenericRepoLocalStorage.GetGenericRepoLocalStorage(doc);
      _centralStorage = centralStorage;
    }
    #endregion

    #region Public API
    /// <summary>
    /// Merges for the engine repo named strLBCurrRepo. idsToDelFromOther holds element ids deleted
    /// elsewhere; central associations touching them are dropped before local changes are applied.
    /// </summary>
    public void MergeIntoSelf(Document doc, string strLBCurrRepo, ISet<ElementId> idsToDelFromOther)
    {
      if (_centralStorage == null)
      {
        // Merge can't do the job without locals
        return;
      }

      // Just to make sure
      Engine.CloseProject(strLBCurrRepo);

      // Load central data
      if (!Application.IsDebugModeSet("Lightbox_SaveCentralDataExternally") ||
          !RevitRepoStorageHelper.ReadLBDataFromFile(doc))
      {
        // Reached when the debug mode is off or the file read fails. Because || short-circuits,
        // the file is never read when the mode is off.
        RevitRepoStorageHelper.ReadLBDataFromGRLS(_centralStorage, strLBCurrRepo);        
      }
      // Repositories are fetched after loading so they reflect the central data just read into the
      // engine.
      _assocCentral = Engine.GetAssociationsRepository(strLBCurrRepo);
      _refsCentral = Engine.GetReferencesRepository(strLBCurrRepo);
      _rulesCentral = Engine.GetRulesSetRepository(strLBCurrRepo);
      _changesCentral = Engine.GetChangesRepository(strLBCurrRepo);
      _elemsGroupsCentral = Engine.GetElementsGroupsRepository(strLBCurrRepo);

      // Pruning runs on central data before local changes are merged, so local additions are not
      // checked against idsToDelFromOther.
      RemoveAssocsWithDeletedElems(strLBCurrRepo, idsToDelFromOther);

      // With no local storage there are no local changes, but central is still pruned of deleted
      // elements in the memory repos.
      if (_localStorage != null)
      {
        // Load local changes
        this.LoadLocalChanges<Association>(out _assocAdd, out _assocMod, out _assocDel);
        this.LoadLocalChanges<Reference>(out _refAdd, out _refMod, out _refDel);
        this.LoadLocalChanges<RulesSet>(out _rsAdd, out _rsMod, out _rsDel);
        this.LoadLocalChanges<ChangeInfo>(out _ciAdd, out _ciMod, out _ciDel);
        this.LoadLocalChanges<ElementsGroup>(out _egAdd, out _egMod, out _egDel);

        // Merge
        // Rules sets are merged before references so their id remaps reach the local references.
        this.MergeRulesSets();
        this.MergeReferences();
        // Order matters: rules sets, references and elements groups are merged first so their id
        // remaps reach the local associations before MergeAssociations copies them into central.
        this.MergeElementsGroups();
        this.MergeAssociations();
        this.MergeChanges();
      }
      
      // Delete space taken by local repos; without local storage there is nowhere to write the
      // merged data, which stays in the memory repos.
      if (_localStorage == null)
      {
        return;
      }
      // Clears only the base repo of each type. The local change repos are not removed by this
      // call.
      ResetLocalData();

      // Update central data
      bool ok = true;
      // The commit call is the left operand of &&, so every commit runs even after an earlier one
      // returns false; ok ends true only if all five succeed.
      ok = RevitRepoStorageHelper.CommitRepo2GRLS<Reference>(_refsCentral, _localStorage) && ok;
      ok = RevitRepoStorageHelper.CommitRepo2GRLS<RulesSet>(_rulesCentral, _localStorage) && ok;
      ok = RevitRepoStorageHelper.CommitRepo2GRLS<Association>(_assocCentral, _localStorage) && ok;
      ok = RevitRepoStorageHelper.CommitRepo2GRLS<ChangeInfo>(_changesCentral, _localStorage) && ok;
      ok = RevitRepoStorageHelper.CommitRepo2GRLS<ElementsGroup>(_elemsGroupsCentral, _localStorage) && ok;
    }

    /// <summary>
    /// Copies local storage into the backup fields before HideLocalData clears it. With onlyChanges
    /// set, only the change repos are copied, and the full-repo backups keep whatever an earlier
    /// call stored.
    /// </summary>
    public void BackupLocalData(bool onlyChanges)
    {
      if (!onlyChanges)
      {
        // Backup
        this.BackupLocalLBRepos();
      }
      this.BackupLocalChanges();
    }

    /// <summary>
    /// Clears local data from storage, normally after a backup. With onlyChanges set, the base
    /// repos stay and only the add, modify and delete repos are removed.
    /// </summary>
    public void HideLocalData(bool onlyChanges)
    {
      if (!onlyChanges)
      {
        // Reset
        this.ResetLocalData();        
      }
      this.RemoveLocalChanges();
    }

    /// <summary>
    /// Writes the backups back into local storage. Full repos are restored only when the debug mode
    /// for storing central data externally is set, while change repos are always restored. Fields
    /// that are still null because no backup was taken are skipped.
    /// </summary>
    public void LoadLocalData()
    {      
      if (Application.IsDebugModeSet("Lightbox_SaveCentralDataExternally"))
      {
        this.RestoreLocalData();
      }
      this.RestoreLocalChanges();
    }
    #endregion
    
    #region Helpers
    #region Repos Backup API
    void BackupLocalLBRepos()
    {
      this.BackupLocalRepo<Association>(out _backupAssoc);
      this.BackupLocalRepo<Reference>(out _backupRef);
      this.BackupLocalRepo<RulesSet>(out _backupRS);
      this.BackupLocalRepo<ChangeInfo>(out _backupCI);
      this.BackupLocalRepo<ElementsGroup>(out _backupEG);      
    }

    void BackupLocalChanges()
    {
      this.BackupTempLocalChanges<Association>(out _backupAssocAdd, out _backupAssocMod, out _backupAssocDel);
      this.BackupTempLocalChanges<Reference>(out _backupRefAdd, out _backupRefMod, out _backupRefDel);
      this.BackupTempLocalChanges<RulesSet>(out _backupRSAdd, out _backupRSMod, out _backupRSDel);
      this.BackupTempLocalChanges<ChangeInfo>(out _backupCIAdd, out _backupCIMod, out _backupCIDel);
      this.BackupTempLocalChanges<ElementsGroup>(out _backupEGAdd, out _backupEGMod, out _backupEGDel);
    }

    void RemoveLocalChanges()
    {
      this.RemoveTempLocalChanges<Association>();
      this.RemoveTempLocalChanges<Reference>();
      this.RemoveTempLocalChanges<RulesSet>();
      this.RemoveTempLocalChanges<ChangeInfo>();
      this.RemoveTempLocalChanges<ElementsGroup>();
    }

    /// <summary>
    /// Removes the base repo of each type by name; used after a merge and when hiding all local
    /// data.
    /// </summary>
    void ResetLocalData()
    {
      this.ResetLocalRepo<Association>();
      this.ResetLocalRepo<Reference>();
      this.ResetLocalRepo<RulesSet>();
      this.ResetLocalRepo<ChangeInfo>();
      this.ResetLocalRepo<ElementsGroup>();
    }

    void RestoreLocalChanges()
    {
      this.RestoreLocalChanges<Association>(_backupAssocAdd, _backupAssocMod, _backupAssocDel);
      this.RestoreLocalChanges<Reference>(_backupRefAdd, _backupRefMod, _backupRefDel);
      this.RestoreLocalChanges<RulesSet>(_backupRSAdd, _backupRSMod, _backupRSDel);
      this.RestoreLocalChanges<ChangeInfo>(_backupCIAdd, _backupCIMod, _backupCIDel);
      this.RestoreLocalChanges<ElementsGroup>(_backupEGAdd, _backupEGMod, _backupEGDel);
    }
    #endregion

    #region Merging helpers
    /// <summary>
    /// Applies local reference changes to central. Deleted references are matched by project and
    /// lineage id and removed, and the central associations pointing at them are erased. Added or
    /// modified references with no central match are added, and any new id is recorded. A modified
    /// reference that is found centrally maps its local id to the central one, only ever raises
    /// LastKnownVersion, and has its RulesSetId copied. Example: local ref 5 added as central 12
    /// gives 5 to 12, and local changes with ReferenceId 5 then become 12.
    /// </summary>
    void MergeReferences()
    {
      foreach (var refToDel in _refDel)
      {
        // Erase in self
        int nRefIdInSelf = _refsCentral.FindReferenceId(refToDel.ProjectId, refToDel.LineageId);
        _refsCentral.Remove(refToDel);
        EraseAssociationsToReference_Central(nRefIdInSelf);        
      }

      // Add and Update
      var refs_id_changed = new Dictionary<int, int>();
      foreach (var refToAdd in _refAdd)
      {
        // Add
        int nRefIdInSelf = _refsCentral.FindReferenceId(refToAdd.ProjectId, refToAdd.LineageId);
        // An id below 1 means no central reference with this project and lineage id exists.
        if (nRefIdInSelf < 1)
        {
          int nOldId = refToAdd.Id;
          var refAdded = _refsCentral.Add(refToAdd);
          // The central repo may assign a new id, and only differing ids enter the remap.
          if (nOldId != refAdded.Id)
          {
            refs_id_changed.Add(nOldId, refAdded.Id);
          }
        }
        else
        {
          // This should never happen
          _refMod.Add(refToAdd);
        }
      }
      foreach (var refToUpdate in _refMod)
      {
        int nRefIdInSelf = _refsCentral.FindReferenceId(refToUpdate.ProjectId, refToUpdate.LineageId);
        if (nRefIdInSelf < 1)
        {
          int nOldId = refToUpdate.Id;
          var refAdded = _refsCentral.Add(refToUpdate);
          if (nOldId != refAdded.Id)
          {
            refs_id_changed.Add(nOldId, refAdded.Id);
          }
        }
        else
        {
          // Example: local id 7 found centrally as 3 records 7 to 3, even when no field changes.
          if (nRefIdInSelf != refToUpdate.Id)
          {
            refs_id_changed.Add(refToUpdate.Id, nRefIdInSelf);
          }

          // Update
          var refInSelf = _refsCentral.FindById(nRefIdInSelf);
          bool bChanged = false;
          // The version only rises: central 4 with local 6 gives 6, while central 6 with local 4
          // keeps 6.
          if (refInSelf.LastKnownVersion < refToUpdate.LastKnownVersion)
          {
            // Update
            bChanged = true;
            refInSelf.LastKnownVersion = refToUpdate.LastKnownVersion;
          }
          // RulesSetId is copied as stored locally, already remapped by MergeRulesSets.
          if (refInSelf.RulesSetId != refToUpdate.RulesSetId)
          {
            bChanged = true;
            refInSelf.RulesSetId = refToUpdate.RulesSetId;
          }
          // Update is called only when a field changed, so unchanged references are not rewritten.
          if (bChanged)
          {
            _refsCentral.Update(refInSelf);
          }
        }
      }

      // Idle changes due remap
      ReferenceIdsChanged_Local(refs_id_changed);
    }
    /// <summary>
    /// Rules sets are deduplicated by content, because FindRulesSetId matches on Rules. A local set
    /// equal to a central one reuses the central id instead of being added; for example, local set
    /// 2 whose rules match central set 9 maps 2 to 9. A deleted set is removed only when no central
    /// association uses its id. That check sees central associations before MergeAssociations
    /// applies the local deletions.
    /// </summary>
    void MergeRulesSets()
    {
      foreach (var rsToDel in _rsDel)
      {
        // Erase in self
        if (!IsRuleSetStillUsed_Central(rsToDel))
        {
          _rulesCentral.Remove(rsToDel);
        }
      }

      var rules_id_changed = new Dictionary<int, int>();
      foreach (var rsToAdd in _rsAdd)
      {
        int nRuleSetOldId = rsToAdd.Id;
        int nRuleSetInSelfId = _rulesCentral.FindRulesSetId(rsToAdd.Rules);
        if (nRuleSetInSelfId < 1)
        {
          // Add
          var rulesetAdded = _rulesCentral.Add(rsToAdd);
          nRuleSetInSelfId = rulesetAdded.Id;
        }
        // Recorded whether the set was added or matched; an Add that returns the same id leaves no
        // entry.
        if (nRuleSetOldId != nRuleSetInSelfId)
        {
          rules_id_changed.Add(nRuleSetOldId, nRuleSetInSelfId);
        }
      }
      
      // Check modified
      // Should never happen
      if (_rsMod != null && _rsMod.Any())
      {
        Application.PostInHouseDbgWarn("Found modified rules sets. Thought this was not possible.",
                                       "Alex Sample", "2021/10/01");
      }
      // Modified sets are handled like additions, except that a content match calls Update with
      // the local item.
      foreach (var rsToUpdate in _rsMod)
      {
        int nRuleSetOldId = rsToUpdate.Id;
        int nRuleSetInSelfId = _rulesCentral.FindRulesSetId(rsToUpdate.Rules);
        if (nRuleSetInSelfId < 1)
        {
          // Add
          var rulesetAdded = _rulesCentral.Add(rsToUpdate);
          nRuleSetInSelfId = rulesetAdded.Id;
        }
        else
        {
          // Update
          _rulesCentral.Update(rsToUpdate);
        }
        if (nRuleSetOldId != nRuleSetInSelfId)
        {
          rules_id_changed.Add(nRuleSetOldId, nRuleSetInSelfId);
        }
      }

      // Idle changes due remap
      RulesSetsIdsChanged_Local(rules_id_changed);
    }
    /// <summary>
    /// Runs after the id remaps from rules sets, references and elements groups have reached the
    /// local association sets. Deletions go first, then additions, then updates, each passing the
    /// local objects.
    /// </summary>
    void MergeAssociations()
    {
      _assocCentral.RemoveRange(_assocDel);
      _assocCentral.AddRange(_assocAdd);
      foreach (var assocToUpd in _assocMod)
      {
        _assocCentral.Update(assocToUpd);
      }
    }
    /// <summary>
    /// Change records receive only reference id remaps before this step; deletions, additions and
    /// updates follow the same order as for associations.
    /// </summary>
    void MergeChanges()
    {
      _changesCentral.RemoveRange(_ciDel);
      _changesCentral.AddRange(_ciAdd);
      foreach (var changeToUpd in _ciMod)
      {
        _changesCentral.Update(changeToUpd);
      }
    }
    /// <summary>
    /// Groups are matched by reference id and element ids, not by group id. A deleted group is
    /// removed only when no central association still uses it, but the associations pointing at it
    /// are erased either way. An added group that already exists centrally moves into the modify
    /// set, where a differing central id enters the remap. Otherwise it is added and its old-to-new
    /// id pair is recorded, even when the two ids are equal.
    /// </summary>
    void MergeElementsGroups()
    {
      foreach (var egToDel in _egDel)
      {
        // Erase in self
        if (!IsElementsGroupStillUsed_Central(egToDel))
        {
          _elemsGroupsCentral.Remove(egToDel);
        }
        // Erase associations to current
        EraseAssociationsToElementsGroup_Central(egToDel);
      }

      var egs_id_changed = new Dictionary<int, int>();

      // Should never happen
      if (_egMod != null && _egMod.Any())
      {
        Application.PostInHouseDbgWarn("Found modified element groups! Thought this was not possible.",
                                       "Alex Sample", "2021/10/01");
      }
      foreach (var egToAdd in _egAdd)
      {
        var egInSelf = _elemsGroupsCentral.Find(egToAdd.ReferenceId, egToAdd.ElementIds);
        if (null != egInSelf)
        {
          // Add to modif, just in case
          _egMod.Add(egToAdd);
        }
        else
        {
          var egAdded = _elemsGroupsCentral.Add(egToAdd);
          // A null result from Add records no remap, so the associations keep the local group id.
          if (null != egAdded)
          {
            egs_id_changed.Add(egToAdd.Id, egAdded.Id);
          }
        }
      }      
      // Covers both the original modified groups and added groups moved here above. A group with
      // no central match is added, and a differing id is remapped.
      foreach (var egToUpdate in _egMod)
      {
        var egInSelf = _elemsGroupsCentral.Find(egToUpdate.ReferenceId, egToUpdate.ElementIds);
        if (null == egInSelf)
        {
          egInSelf = _elemsGroupsCentral.Add(egToUpdate);
          if (null != egInSelf && (egToUpdate.Id != egInSelf.Id))
          {
            egs_id_changed.Add(egToUpdate.Id, egInSelf.Id);
          }
        }
        else
        {
          if (egInSelf.Id != egToUpdate.Id)
          {
            // Previous repo function inherit from the other
            egs_id_changed.Add(egToUpdate.Id, egInSelf.Id);
          }
        }
      }

      // Idle changes due remap
      ElementsGroupsIdsChanged_Local(egs_id_changed);
    }
    /// <summary>
    /// Removes every central association whose external reference id equals nReferenceId; nothing
    /// is searched when the repository is null or empty.
    /// </summary>
    void EraseAssociationsToReference_Central(int nReferenceId)
    {
      if ((_assocCentral != null) && _assocCentral.Any())
      {
        var assocMatch = _assocCentral.FindByExternalReferenceId(nReferenceId);
        if (assocMatch != null && assocMatch.Any())
        {
          _assocCentral.RemoveRange(assocMatch);
        }
      }
    }
    /// <summary>
    /// Rewrites ReferenceId on each item in place; ids absent from the map stay as they are.
    /// </summary>
    void ReferenceIdsChanged_Local(IRepository<ChangeInfo> repo, Dictionary<int, int> refsIdsRemap)
    {
      if (repo != null && repo.Any())
      {
        foreach (var chng in repo)
        {
          int val;
          if (refsIdsRemap.TryGetValue(chng.ReferenceId, out val))
          {
            // Refs id changed!
            chng.ReferenceId = val;
          }
        }
      }
    }
    void ReferenceIdsChanged_Local(IRepository<Association> repo, Dictionary<int, int> refsIdsRemap)
    {
      if (repo != null && repo.Any())
      {
        foreach (var assoc in repo)
        {
          int val;
          if (refsIdsRemap.TryGetValue(assoc.ReferenceId, out val))
          {
            // Refs id changed!
            assoc.ReferenceId = val;
          }
        }
      }
    }
    void ReferenceIdsChanged_Local(IRepository<ElementsGroup> repo, Dictionary<int, int> refsIdsRemap)
    {
      if (repo != null && repo.Any())
      {
        foreach (var eg in repo)
        {
          int val;
          if (refsIdsRemap.TryGetValue(eg.ReferenceId, out val))
          {
            // Refs id changed!
            eg.ReferenceId = val;
          }
        }
      }
    }
    /// <summary>
    /// Spreads a reference id remap to the local elements groups, associations and change records,
    /// including the delete sets, so that deletions applied later match central items. An empty map
    /// does nothing.
    /// </summary>
    void ReferenceIdsChanged_Local(Dictionary<int, int> refsIdsRemap)
    {
      if (refsIdsRemap.Any())
      {
        ReferenceIdsChanged_Local(_egAdd, refsIdsRemap);
        ReferenceIdsChanged_Local(_egMod, refsIdsRemap);
        ReferenceIdsChanged_Local(_egDel, refsIdsRemap);
        ReferenceIdsChanged_Local(_assocAdd, refsIdsRemap);
        ReferenceIdsChanged_Local(_assocMod, refsIdsRemap);
        ReferenceIdsChanged_Local(_assocDel, refsIdsRemap);
        ReferenceIdsChanged_Local(_ciAdd, refsIdsRemap);
        ReferenceIdsChanged_Local(_ciMod, refsIdsRemap);
        ReferenceIdsChanged_Local(_ciDel, refsIdsRemap);
      }
    }
    /// <summary>
    /// A rules set counts as used if any central association holds its id as RulesSetId.
    /// </summary>
    bool IsRuleSetStillUsed_Central(RulesSet rs)
    {
      bool bIsUsed = false;
      var assocMatch = _assocCentral.FindByRulesSetId(rs.Id);
      if (assocMatch != null && assocMatch.Any())
      {
        bIsUsed = true;
      }
      return bIsUsed;
    }
    void RulesSetsIdsChanged_Local(IRepository<Association> repo, Dictionary<int, int> rulesIdsRemap)
    {
      if (repo != null && repo.Any())
      {
        foreach (var assoc in repo)
        {
          int val;
          if (rulesIdsRemap.TryGetValue(assoc.RulesSetId, out val))
          {
            // Rules id changed!
            assoc.RulesSetId = val;
          }
        }
      }
    }
    void RulesSetsIdsChanged_Local(IRepository<Reference> repo, Dictionary<int, int> rulesIdsRemap)
    {
      if (repo != null && repo.Any())
      {
        foreach (var refItem in repo)
        {
          int val;
          if (rulesIdsRemap.TryGetValue(refItem.RulesSetId, out val))
          {
            // Rules id changed!
            refItem.RulesSetId = val;
          }
        }
      }
    }
    /// <summary>
    /// Remaps rules set ids on the local reference add and modify sets and on all three association
    /// sets. Reference delete sets and other types are left unchanged.
    /// </summary>
    void RulesSetsIdsChanged_Local(Dictionary<int, int> rulesIdsRemap)
    {
      if (rulesIdsRemap.Any())
      {
        RulesSetsIdsChanged_Local(_refAdd, rulesIdsRemap);
        RulesSetsIdsChanged_Local(_refMod, rulesIdsRemap);
        RulesSetsIdsChanged_Local(_assocAdd, rulesIdsRemap);
        RulesSetsIdsChanged_Local(_assocMod, rulesIdsRemap);
        RulesSetsIdsChanged_Local(_assocDel, rulesIdsRemap);
      }
    }
    /// <summary>
    /// A group is in use when a central association holds its id as LocalId with IsLocalGroup set,
    /// or as ExternalId under the group's ReferenceId with IsExternalGroup set. The external search
    /// is skipped once a local match is found.
    /// </summary>
    bool IsElementsGroupStillUsed_Central(ElementsGroup eg)
    {
      bool bIsUsed = false;
      var assocMatchByLocal = _assocCentral.FindByLocalId(eg.Id.ToString());
      if (assocMatchByLocal != null && assocMatchByLocal.Any())
      {
        foreach (var assoc in assocMatchByLocal)
        {
          if (assoc.IsLocalGroup)
          {
            bIsUsed = true;
            break;
          }
        }
      }
      if (!bIsUsed)
      {
        var assocMatchByExternal = _assocCentral.FindByExternalId(eg.ReferenceId, eg.Id.ToString());
        if (assocMatchByExternal != null && assocMatchByExternal.Any())
        {
          foreach (var assoc in assocMatchByExternal)
          {
            if (assoc.IsExternalGroup)
            {
              bIsUsed = true;
              break;
            }
          }
        }
      }
      return bIsUsed;
    }
    /// <summary>
    /// Group ids are stored as strings in LocalId or ExternalId. Each side flagged as a group is
    /// parsed and replaced when the map contains it; for example, LocalId "4" with map 4 to 11
    /// becomes "11". int.Parse throws FormatException on a non-numeric id, and the exception leaves
    /// this method.
    /// </summary>
    void ElementsGroupsIdsChanged_Local(IRepository<Association> localRepo, Dictionary<int, int> elemsGroupsIdsRemap)
    {
      if (localRepo != null && localRepo.Any())
      {
        foreach (var assoc in localRepo)
        {
          if (assoc.IsLocalGroup)
          {
            int val = -1;
            int groupId = int.Parse(assoc.LocalId);
            if (elemsGroupsIdsRemap.TryGetValue(groupId, out val))
            {
              // Elems Group Id changed!
              assoc.LocalId = val.ToString();
            }
            
          }
          if (assoc.IsExternalGroup)
          {
            int val = -1;
            int groupId = int.Parse(assoc.ExternalId);
            if (elemsGroupsIdsRemap.TryGetValue(groupId, out val))
            {
              // Elems Group Id changed!
              assoc.ExternalId = val.ToString();
            }
          }
        }
      }
    }
    /// <summary>
    /// Only association sets are remapped, because they are the only local items shown holding
    /// group ids.
    /// </summary>
    void ElementsGroupsIdsChanged_Local(Dictionary<int, int> elemsGroupsIdsRemap)
    {
      if ((elemsGroupsIdsRemap != null) && elemsGroupsIdsRemap.Any())
      {
        ElementsGroupsIdsChanged_Local(_assocAdd, elemsGroupsIdsRemap);
        ElementsGroupsIdsChanged_Local(_assocMod, elemsGroupsIdsRemap);
        ElementsGroupsIdsChanged_Local(_assocDel, elemsGroupsIdsRemap);
      }
    }
    /// <summary>
    /// Collects the central associations that point at the group in the same two ways
    /// IsElementsGroupStillUsed_Central checks, then removes them in one call.
    /// </summary>
    void EraseAssociationsToElementsGroup_Central(ElementsGroup eg)
    {
      if ((_assocCentral != null) && _assocCentral.Any())
      {
        var assocMatch = new List<Association>();
        var assocMatchByLocal = _assocCentral.FindByLocalId(eg.Id.ToString());
        if (assocMatchByLocal != null && assocMatchByLocal.Any())
        {
          foreach (var assoc in assocMatchByLocal)
          {
            if (assoc.IsLocalGroup)
            {
              assocMatch.Add(assoc);
            }
          }
        }
        var assocMatchByExternal = _assocCentral.FindByExternalId(eg.ReferenceId, eg.Id.ToString());
        if (assocMatchByExternal != null && assocMatchByExternal.Any())
        {
          foreach (var assoc in assocMatchByExternal)
          {
            if (assoc.IsExternalGroup)
            {
              assocMatch.Add(assoc);
            }
          }
        }
        if (assocMatch != null && assocMatch.Any())
        {
          _assocCentral.RemoveRange(assocMatch);
        }
      }
    }
    #endregion

    #region Repos
    /// <summary>
    /// Repo names come from RevitRepoStorageHelper per type, so each T maps to its own entry in
    /// local storage.
    /// </summary>
    void ResetLocalRepo<T>() where T : class
    {
      string repoName = RevitRepoStorageHelper.GetRepoName<T>();
      _localStorage.RemoveRepo(repoName);
    }

    /// <summary>
    /// Always returns three non-null sets, which are empty when a repo is missing. Each repo is
    /// read in its own try block: a deserialization error stops that repo after the items already
    /// read, posts a warning and lets the other repos load. Null deserialization results are
    /// skipped.
    /// </summary>
    void LoadLocalChanges<T>(out LocalChangesRepo<T> add, out LocalChangesRepo<T> mod, out LocalChangesRepo<T> del)
      where T : class
    {
      add = new LocalChangesRepo<T>();
      mod = new LocalChangesRepo<T>();
      del = new LocalChangesRepo<T>();

      // Load local ...
      string strRepoNameAdd = RevitRepoStorageHelper.GetRepoName_LocalAdd<T>();
      string strRepoNameDel = RevitRepoStorageHelper.GetRepoName_LocalDel<T>();
      string strRepoNameMod = RevitRepoStorageHelper.GetRepoName_LocalMod<T>();
      var rawRepoAdd = _localStorage.GetRepoData(strRepoNameAdd);
      var rawRepoDel = _localStorage.GetRepoData(strRepoNameDel);
      var rawRepoMod = _localStorage.GetRepoData(strRepoNameMod);

      // ... Add ...
      if (rawRepoAdd != null)
      {
        try
        {
          foreach (var item in rawRepoAdd)
          {
            var itemDes = JsonConvert.DeserializeObject<T>(item.Value);
            if (itemDes != null)
            {
              add.Add(itemDes);
            }
          }
        }
        catch (Exception e)
        {
          string strMsg = "Cannot initialiaze " + strRepoNameAdd + Environment.NewLine + e.Message;
          Application.PostInHouseDbgWarn(strMsg, "Chris Example", "2021/08/04");
        }
      }

      // ... Modify ...
      if (rawRepoMod != null)
      {
        try
        {
          foreach (var item in rawRepoMod)
          {
            var itemDes = JsonConvert.DeserializeObject<T>(item.Value);
            if (itemDes != null)
            {
              mod.Add(itemDes);
            }
          }
        }
        catch (Exception e)
        {
          string strMsg = "Cannot initialiaze " + strRepoNameMod + Environment.NewLine + e.Message;
          Application.PostInHouseDbgWarn(strMsg, "Chris Example", "2021/08/04");
        }
      }

      // ... and Del
      if (rawRepoDel != null)
      {
        try
        {
          foreach (var item in rawRepoDel)
          {
            var itemDes = JsonConvert.DeserializeObject<T>(item.Value);
            if (itemDes != null)
            {
              del.Add(itemDes);
            }
          }
        }
        catch (Exception e)
        {
          string strMsg = "Cannot initialiaze " + strRepoNameDel + Environment.NewLine + e.Message;
          Application.PostInHouseDbgWarn(strMsg, "Chris Example", "2021/08/04");
        }
      }
    }
    /// <summary>
    /// Copies the key and value pairs into a new dictionary, so later removal from storage does not
    /// empty the backup. The result is null when the repo is absent.
    /// </summary>
    void BackupLocalRepo<T>(out Dictionary<string, string> backup) where T : class
    {
      backup = null;
      string strRepoName = RevitRepoStorageHelper.GetRepoName<T>();
      var stgRepo = _localStorage.GetRepoData(strRepoName);
      if (stgRepo != null)
      {
        backup = new Dictionary<string, string>();
        foreach (var item in stgRepo)
        {
          backup.Add(item.Key, item.Value);
        }
      }
    }
    /// <summary>
    /// Works like BackupLocalRepo for the three change repos of T; each out value is null when its
    /// repo is absent.
    /// </summary>
    void BackupTempLocalChanges<T>(
                                      out Dictionary<string, string> add,
                                      out Dictionary<string, string> mod,
                                      out Dictionary<string, string> del)
                           where T : class
    {
      del = mod = add = null;

      // Load local ...
      string strRepoNameAdd = RevitRepoStorageHelper.GetRepoName_LocalAdd<T>();
      string strRepoNameDel = RevitRepoStorageHelper.GetRepoName_LocalDel<T>();
      string strRepoNameMod = RevitRepoStorageHelper.GetRepoName_LocalMod<T>();
      var rawRepoAdd = _localStorage.GetRepoData(strRepoNameAdd);
      var rawRepoDel = _localStorage.GetRepoData(strRepoNameDel);
      var rawRepoMod = _localStorage.GetRepoData(strRepoNameMod);
      if (rawRepoAdd != null)
      {
        add = new Dictionary<string, string>();
        foreach (var item in rawRepoAdd)
        {
          add.Add(item.Key, item.Value);
        }
      }
      if (rawRepoMod != null)
      {
        mod = new Dictionary<string, string>();
        foreach (var item in rawRepoMod)
        {
          mod.Add(item.Key, item.Value);
        }
      }
      if (rawRepoDel != null)
      {
        del = new Dictionary<string, string>();
        foreach (var item in rawRepoDel)
        {
          del.Add(item.Key, item.Value);
        }
      }
    }

    /// <summary>
    /// Removes all three change repos of T from local storage; the backup fields are untouched.
    /// </summary>
    public void RemoveTempLocalChanges<T>() where T : class
    {
      string strRepoNameAdd = RevitRepoStorageHelper.GetRepoName_LocalAdd<T>();
      string strRepoNameDel = RevitRepoStorageHelper.GetRepoName_LocalDel<T>();
      string strRepoNameMod = RevitRepoStorageHelper.GetRepoName_LocalMod<T>();
      _localStorage.RemoveRepo(strRepoNameAdd);
      _localStorage.RemoveRepo(strRepoNameDel);
      _localStorage.RemoveRepo(strRepoNameMod);
    }

    void RestoreLocalData()
    {
      this.RestoreLocalRepo<Association>(_backupAssoc);
      this.RestoreLocalRepo<Reference>(_backupRef);
      this.RestoreLocalRepo<RulesSet>(_backupRS);
      this.RestoreLocalRepo<ChangeInfo>(_backupCI);
      this.RestoreLocalRepo<ElementsGroup>(_backupEG);
    }

    /// <summary>
    /// A null backup writes nothing, so storage keeps whatever it holds for that repo.
    /// </summary>
    void RestoreLocalRepo<T>(Dictionary<string, string> backup) where T : class
    {
      if (backup != null)
      {
        string strRepoName = RevitRepoStorageHelper.GetRepoName<T>();
        _localStorage.SetRepoData(strRepoName, backup);
      }
    }

    /// <summary>
    /// Writes each non-null backup under its change repo name; a null one leaves that repo as
    /// storage has it.
    /// </summary>
    void RestoreLocalChanges<T>(
                                  Dictionary<string, string> add,
                                  Dictionary<string, string> mod,
                                  Dictionary<string, string> del)
                      where T : class
    {
      string strRepoNameAdd = RevitRepoStorageHelper.GetRepoName_LocalAdd<T>();
      string strRepoNameDel = RevitRepoStorageHelper.GetRepoName_LocalDel<T>();
      string strRepoNameMod = RevitRepoStorageHelper.GetRepoName_LocalMod<T>();
      if (add != null)
      {
        _localStorage.SetRepoData(strRepoNameAdd, add);
      }
      if (mod != null)
      {
        _localStorage.SetRepoData(strRepoNameMod, mod);
      }
      if (del != null)
      {
        _localStorage.SetRepoData(strRepoNameDel, del);
      }
    }
    #endregion

    /// <summary>
    /// Remove Lightbox associations which depends on deleted elements
    /// </summary>
    /// <param name="strLBCurrRepo"></param>
    /// <param name="idsToDelFromOther"></param>
    void RemoveAssocsWithDeletedElems(string strLBCurrRepo, ISet<ElementId> idsToDelFromOther)
    {
      // Check associated elements referencing the deleted elements
      // If one found, then delete it!
      var assocsToDelete = new List<Association>();
      // Associations with this reference id belong to the local project, so only their external
      // ids are checked against deleted elements.
      var projectRefId = ReferencesRepoHelper.GetLocalProjectReferenceId(strLBCurrRepo);
      // Matches are collected and removed after the loop, so the repository is not changed while
      // it is enumerated.
      foreach (var assoc in _assocCentral)
      {
        List<string> elemIdsToCheck = new List<string>();
        // A group association checks every element of its group; a group id that does not parse,
        // or a missing group, adds nothing.
        if (assoc.IsLocalGroup)
        {
          // Check source elements which belongs to this group from other ref
          int groupId;
          if (int.TryParse(assoc.LocalId, out groupId))
          {
            var elemsGroup = _elemsGroupsCentral.FindByGroupId(groupId);
            if (elemsGroup != null)
            {
              elemIdsToCheck.AddRange(elemsGroup.ElementIds);
            }
          }
        }
        else
        {
          // Non-group associations hold the element id string directly.
          elemIdsToCheck.Add(assoc.LocalId);
        }
        if (assoc.ReferenceId == projectRefId)
        {
          if (assoc.IsExternalGroup)
          {
            // Check associated elements which belongs to this group from local ref
            int groupId;
            if (int.TryParse(assoc.ExternalId, out groupId))
            {
              var elemsGroup = _elemsGroupsCentral.FindByGroupId(groupId);
              if (elemsGroup != null)
              {
                elemIdsToCheck.AddRange(elemsGroup.ElementIds);
              }
            }
          }
          else
          {
            // No group: Check directly with associated element
            elemIdsToCheck.Add(assoc.ExternalId);
          }
        }

        foreach (var elemIdStr in elemIdsToCheck)
        {
          ElementId elemId;
          // Strings that do not parse as element ids are skipped, and a single matching id is
          // enough to drop the association.
          if (ElementId.TryParse(elemIdStr, out elemId))
          {
            if (idsToDelFromOther.Contains(elemId))
            {
              // Hmm... this assoc has to be deleted
              assocsToDelete.Add(assoc);
              break;
            }
          }
        }
      }
      // Realize the deletion
      _assocCentral.RemoveRange(assocsToDelete);
    }
    #endregion
  }
}
