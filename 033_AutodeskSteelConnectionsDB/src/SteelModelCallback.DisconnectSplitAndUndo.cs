/*
 * Supplies the callbacks Revit makes into a linked steel fabrication model. They disconnect a beam
 * and the objects it drives from their steel objects, put those links back, split one linked steel
 * beam into two, and pass on undo/redo, copy-paste, dragging and upgrade events. Most methods
 * first fetch the document's SteelAttDocument, and often its RevitLink, and do nothing when it is
 * null. Disconnect, rollback and split share the disconnectedElements map of Revit ids to steel
 * GUIDs. The disconnect fills it, a successful split re-links its entries and clears it, and the
 * rollback re-links whatever it still holds.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Steel;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AutoCAD.DatabaseServices;

using Autodesk.SteelConnectionsDB.Utils;
using DwgObject = Autodesk.AutoCAD.DatabaseServices.DBObject;

namespace Autodesk.SteelConnectionsDB;

internal partial class SteelModelCallback : ISteelModelCallback
{
  /// <summary>
  /// Returns the result of the most recent RemoveFromElement call, which may come from the beam, a
  /// driven element or a warned connection. Every false result, including an unlinked element or a
  /// thrown exception, ends in a rollback of the entries gathered so far.
  /// </summary>
  public bool DisconnectFabricationModelElements(Document doc, ElementId elemId, out IDictionary<ElementId, Guid> disconnectedElements)
  {
    // The map is created before any check, so the caller always gets a non-null map, even when
    // nothing was disconnected.
    disconnectedElements = new Dictionary<ElementId, Guid>();
    bool bResult = false;
    // Do a check to see if the element being disconnected is a beam or is referenced (temporary code & warning)
    SteelAttDocument attachment = SteelModelManager.Instance.GetAttachments(doc);
    if (attachment != null)
    {
      RvtExtLink rvtLink = attachment.RevitLink;
      if (rvtLink != null)
      {
        // An empty or whitespace handle means the element has no steel link. bResult then stays
        // false, and the rollback below loops over an empty map, so nothing changes.
        string Str = rvtLink.GetExtHandle(elemId);
        if (!string.IsNullOrWhiteSpace(Str))
        {
          SteelModelManager.Instance.ExecuteAllTasks(doc);
          using (FabricationOnlyTransaction svtr = new FabricationOnlyTransaction(doc))
          {
            try
            {
              Element elem = doc.GetElement(elemId);
              if (elem != null)
              {
                SteelElementProperties steelbean = Revit.DB.Steel.SteelElementProperties.GetSteelElementProperties(elem);
                if (steelbean != null && steelbean.UniqueID != Guid.Empty)
                {
                  FilerObject fo = SteelModelManager.Instance.GetASObject(doc, steelbean.UniqueID);
                  // Only beam steel objects are disconnected here. Any other kind leaves bResult
                  // false.
                  if (fo != null && fo.IsKindOf(FilerObject.eObjectType.kBeamObj)) // we need to disconnect the driven objects
                  {
                    // The beam is recorded before its properties are removed, so a failed removal
                    // is still re-linked by the rollback.
                    disconnectedElements.Add(elemId, steelbean.UniqueID);
                    bResult = SteelElementProperties.RemoveFromElement(elem);
                    if (bResult)
                    {
                      // Driven steel GUIDs are mapped back to Revit elements through the link. Ids
                      // with no Revit element are skipped and never enter the map.
                      IEnumerable<Guid> drivenIds = DependenciesUtils.GetAllDriven(fo as Beam);
                      foreach (Guid drivenId in drivenIds)
                      {
                        ElementId drivenElemId = rvtLink.GetRevitId(drivenId);
                        Element drivenElem = doc.GetElement(drivenElemId);
                        if (drivenElem != null)
                        {
                          disconnectedElements.Add(drivenElemId, drivenId);
                          bResult = SteelElementProperties.RemoveFromElement(drivenElem);
                          // The loop stops at the first failed removal. That element is already in
                          // the map, so the rollback restores it along with the earlier ones.
                          if (!bResult)
                            break;
                          // Marking the handler here makes the warning scan below pass over it, so
                          // it is not removed or added to the map a second time.
                          if (drivenElem is Revit.DB.Structure.StructuralConnectionHandler handler)
                            handler.IsDisconnectedIntentionally = true;
                        }
                      }

                      // find connections which became wrong and rollback the disconnect operation

                      ICollection<ElementId> badSteelElementIds = Revit.DB.Steel.SteelElementProperties.GetElemsWithWarnings(doc);
                      // Only detailed connection handlers that have warnings, are not already
                      // marked, and list the disconnected beam among their connected ids are also
                      // stripped and recorded. Each of these removals overwrites bResult.
                      foreach (ElementId eid in badSteelElementIds)
                      {
                        Element elem1 = doc.GetElement(eid);
                        if (elem1 is Revit.DB.Structure.StructuralConnectionHandler)
                        {
                          Revit.DB.Structure.StructuralConnectionHandler sch = elem1 as Revit.DB.Structure.StructuralConnectionHandler;
                          if (sch.IsDetailed() && false == sch.IsDisconnectedIntentionally)
                          {
                            SteelElementProperties props1 = SteelElementProperties.GetSteelElementProperties(sch);
                            if (props1 != null)
                            {
                              IList<ElementId> connectedIds = sch.GetConnectedElementIds();
                              if (connectedIds.Contains(elemId))
                              {
                                ElementId schElemId = sch.Id;
                                disconnectedElements.Add(schElemId, props1.UniqueID);
                                IList<Reference> members = Revit.DB.Steel.SteelConnectionUtil.GetInputMemberInfos(sch);
                                bResult = SteelElementProperties.RemoveFromElement(sch);
                                sch.IsDisconnectedIntentionally = true;
                              }
                            }
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
            catch (Exception ex)
            {
              // An exception anywhere in the transaction forces false, which sends control to the
              // rollback at the end.
              SCAssert.Assert(false, ex, "Steel Connections", "");
              bResult = false;
            }
          }
        }
      }
    }
    // The rollback gets the original elemId, but it works only from the map's entries.
    if (!bResult)
      RollbackFailedFabricationElementDisconnect(doc, elemId, disconnectedElements);
    return bResult;
  }

  /// <summary>
  /// For each recorded element that still exists, puts its steel properties back from the stored
  /// GUID and clears a connection handler's intentional-disconnect flag. Entries whose element was
  /// deleted are skipped. Exceptions are asserted and swallowed, so a partial rollback returns
  /// normally.
  /// </summary>
  public void RollbackFailedFabricationElementDisconnect(Document doc, ElementId elemId, IDictionary<ElementId, Guid> disconnectedElements)
  {
    if (disconnectedElements != null)
    {
      SteelAttDocument attachment = SteelModelManager.Instance.GetAttachments(doc);
      if (attachment != null)
      {
        RvtExtLink rvtLink = attachment.RevitLink;
        if (rvtLink != null)
        {
          using (FabricationOnlyTransaction svtr = new FabricationOnlyTransaction(doc))
          {
            try
            {
              foreach (KeyValuePair<ElementId, Guid> pair in disconnectedElements)
              {
                Element elem = doc.GetElement(pair.Key);
                if (elem != null)
                {
                  SteelElementProperties steelbean = Revit.DB.Steel.SteelElementProperties.GetSteelElementProperties(elem);
                  if (steelbean != null && steelbean.UniqueID != Guid.Empty) // cell connected -- rollback disconnect is NOT needed
                  {
                    SCAssert.Assert(false, "Rolling back elemement disconnect called for element that has cell");
                  }
                  else
                  {
                    // The steel object is looked up again by GUID. If it no longer exists, the
                    // element stays unlinked and an assert fires.
                    FilerObject cadObj = SteelModelManager.Instance.GetASObject(doc, pair.Value);
                    if (cadObj != null)
                    {
                      Revit.DB.Steel.SteelElementProperties.AddToElement(elem, pair.Value, true);
                      if (elem is Revit.DB.Structure.StructuralConnectionHandler)
                      {
                        Revit.DB.Structure.StructuralConnectionHandler connRvt = elem as Revit.DB.Structure.StructuralConnectionHandler;
                        // Clearing the flag lets the warning scan in the disconnect consider this
                        // handler again.
                        connRvt.IsDisconnectedIntentionally = false;
                      }
                    }
                    else
                      SCAssert.Assert(false, "Steel elemement disconnect called for element that was not a beam");
                  }
                }
              }
            }
            catch (Exception ex)
            {
              SCAssert.Assert(false, ex, "Steel Connections", "");
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Replaces the steel beam linked to oldElemId with two new steel beams, one built from each
  /// family instance, and moves the old beam's extensions, features and connections onto them.
  /// Returns true only when both new beams open. The map must come from the disconnect, because the
  /// old beam's GUID is read from it.
  /// </summary>
  public bool SplitElement(Document doc, ElementId oldElemId, ElementId newElemId,
                                            IDictionary<ElementId, Guid> disconnectedElements)
  {
    bool bRes = false;
    if (disconnectedElements == null)
      return bRes;
    Guid oldId = Guid.Empty;
    // TryGetValue leaves oldId as Guid.Empty when the key is missing. That case and an empty
    // stored GUID both return false before any transaction is opened.
    disconnectedElements.TryGetValue(oldElemId, out oldId);
    if (oldId == Guid.Empty) // this castring is not connected -- as rezult no need for extensions
      return bRes;
    SteelAttDocument attachment = SteelModelManager.Instance.GetAttachments(doc);
    if (attachment != null)
    {
      RvtExtLink rvtLink = attachment.RevitLink;
      if (rvtLink != null)
      {
        Autodesk.AdvanceSteel.CADLink.Database.ObjectId newId = null;
        Autodesk.AdvanceSteel.CADLink.Database.ObjectId prevId = null;
        Element newEl = doc.GetElement(newElemId);
        Element oldEl = doc.GetElement(oldElemId);
        FamilyInstance fiNew = newEl as FamilyInstance;
        FamilyInstance fiOld = oldEl as FamilyInstance;
        if (fiNew != null && fiOld != null)
        {
          using (FabricationOnlyTransaction svtr = new FabricationOnlyTransaction(doc))
          {
            try
            {
              FilerObject prevFo = SteelModelManager.Instance.GetASObject(doc, oldId);
              if (prevFo != null && prevFo.IsKindOf(FilerObject.eObjectType.kBeamObj))
              {
                Beam prevBeam = prevFo as Beam;
                // Both provisioned extensions are read now, because the source beam is deleted
                // further down.
                double extPrev = prevBeam.GetProvisionedExtension(true);
                double extNext = prevBeam.GetProvisionedExtension(false);
                Autodesk.SteelConnectionsDB.FamilyProfile.BeamData beamDataForBegin =
                            fiNew.GetObjectData(doc) as Autodesk.SteelConnectionsDB.FamilyProfile.BeamData;
                Autodesk.SteelConnectionsDB.FamilyProfile.BeamData beamDataForEnd =
                            fiOld.GetObjectData(doc) as Autodesk.SteelConnectionsDB.FamilyProfile.BeamData;
                if (beamDataForBegin != null && beamDataForEnd != null)
                {
                  // One steel beam is built from each instance's BeamData: newId from the new
                  // element and prevId from the old one.
                  newId = Autodesk.SteelConnectionsDB.FamilyProfile.ASCreator.Create(doc, beamDataForBegin);
                  prevId = Autodesk.SteelConnectionsDB.FamilyProfile.ASCreator.Create(doc, beamDataForEnd);
                  // If either creation returns a null id, bRes stays false and the map is left for
                  // the caller.
                  if (!newId.IsNull() && !prevId.IsNull())
                  {
                    Beam newBeam = DatabaseManager.Open(newId) as Beam;
                    Beam prevBeam1 = DatabaseManager.Open(prevId) as Beam;
                    if (newBeam != null && prevBeam1 != null)
                    {
                      // The old element's new beam keeps the start extension (true), and the new
                      // element's beam keeps the end extension (false). For example, extPrev 10
                      // and extNext 0 give prevBeam1 a start extension of 10 and leave newBeam's
                      // end at 0.
                      prevBeam1.SetProvisionedExtension(true, extPrev);
                      newBeam.SetProvisionedExtension(false, extNext);

                      // Copy features of the source beam onto the two newly created beams
                      ApplicationUtilities.WriteJournalComment(newBeam.CopyFeaturesFrom(prevBeam, false).ToString() + " features were copied on the new beam", false);
                      ApplicationUtilities.WriteJournalComment(prevBeam1.CopyFeaturesFrom(prevBeam, false).ToString() + " features were copied on the substituted beam", false);

                      // The target list for TransferConnections holds the old element's new beam
                      // first, then the new element's beam.
                      List<Beam> newlyCreatedBeams = new List<Beam> { prevBeam1, newBeam };
                      // Connections are moved while the source beam is still in the database,
                      // before DelFromDb removes it.
                      prevBeam.TransferConnections(newlyCreatedBeams);

                      prevBeam.DelFromDb(); //in this case we update Revit objects too since we delete AS beam
                      // The Revit elements are linked to the GUIDs of the new beams in place of
                      // the deleted beam's GUID.
                      SteelElementProperties.AddToElement(fiNew, newBeam.GetUniqueId(), true);
                      SteelElementProperties.AddToElement(fiOld, prevBeam1.GetUniqueId(), true);

                      // A zero extension is skipped. Non-zero values are converted with
                      // ScaleToFeet before being applied to the matching Revit element's end.
                      if (extPrev != 0.0)
                        Utils.ShorteningUtilities.ApplyExtension(
                                  doc, oldEl, true, Autodesk.SteelConnections.ASRvtGeomConversions.GeometryConversion.ScaleToFeet(extPrev));
                      if (extNext != 0.0)
                        Utils.ShorteningUtilities.ApplyExtension(
                                  doc, newEl, false, Autodesk.SteelConnections.ASRvtGeomConversions.GeometryConversion.ScaleToFeet(extNext));
                      // Each disconnected element whose steel object still exists is re-linked.
                      // Connection objects and bolt or weld patterns are then told to recompute
                      // against the new beams.
                      foreach (KeyValuePair<ElementId, Guid> pair in disconnectedElements)
                      {
                        Element elem = doc.GetElement(pair.Key);
                        FilerObject cadObj = SteelModelManager.Instance.GetASObject(doc, pair.Value);
                        if (cadObj != null)
                        {
                          Revit.DB.Steel.SteelElementProperties.AddToElement(elem, pair.Value, true);
                          if (cadObj is Autodesk.AdvanceSteel.ConstructionTypes.PassiveConstructionObject pco)
                            pco.Update(); // update connection element
                          else
                          if (cadObj is BoltPattern || cadObj is WeldPattern)
                          {
                            Autodesk.AdvanceSteel.ConstructionTypes.AtomicElement ae = cadObj as Autodesk.AdvanceSteel.ConstructionTypes.AtomicElement;
                            ae.UpdateYourselfAsConnectionMeans();// update connection properties
                          }
                        }
                      }
                      bRes = true; // mark that beam was splitted and rollback to default disconnect process is not needed
                      // Clearing the map leaves nothing for a later rollback to re-link.
                      disconnectedElements.Clear();
                    }
                  }
                }
                svtr.Commit();
              }
            }
            catch (Exception ex)
            {
              // Exceptions are asserted and swallowed, so bRes stays false.
              SCAssert.Assert(false, ex, "Steel Connections", "");
            }
          }
        }
      }
    }
    return bRes;
  }

  /// <summary>
  /// This callback and the next two hand their arguments to the CopyPasteManagerEx singleton
  /// unchanged.
  /// </summary>
  public void OnReplaceDummyParents(Document targetDoc, ElementId elemId, bool accepted, IDictionary<Guid, Guid> idsMap)
  {
    CopyPasteManagerEx.Instance.OnReplaceDummyParents(targetDoc, elemId, accepted, idsMap);
  }

  public void AfterReplaceDummyParents(Document targetDoc)
  {
    CopyPasteManagerEx.Instance.AfterReplaceDummyParents(targetDoc);
  }

  public void OnCutWillBeDestroyed(Guid cutId)
  {
    CopyPasteManagerEx.Instance.OnCutWillBeDestroyed(cutId);
  }

  /// <summary>
  /// Only BEAM and JOINT types ask the attachment's DefProvider for a default material. Every other
  /// type, or a document with no attachment, gets InvalidElementId.
  /// </summary>
  public ElementId GetDefaultMaterialId(Document doc, Autodesk.Revit.DB.Steel.GeomObjectType type)
  {
    ElementId materId = ElementId.InvalidElementId;
    SteelAttDocument attachment = SteelModelManager.Instance.GetAttachments(doc);
    if (null != attachment)
    {
      if (type.Equals(Autodesk.Revit.DB.Steel.GeomObjectType.BEAM) ||
            type.Equals(Autodesk.Revit.DB.Steel.GeomObjectType.JOINT))
      {
        materId = attachment.DefProvider.GetDefaultMaterialId(type);
      }
    }
    return materId;
  }

  /// <summary>
  /// Replays the undo step for this GUID on the steel drawing with redo set to false. Unlike
  /// OnRedo, it does not fall back to unlinked attachments.
  /// </summary>
  public void OnUndo(Document document, Guid uid)
  {
    SteelAttDocument attach = SteelModelManager.Instance.GetAttachments(document);
    if (attach != null)
    {
      var undoRedoIF = attach.GetUndoInfo();
      undoRedoIF.PerformUndoRedoStepOnDwg(document, uid, false);
    }
  }

  public void OnRedo(Autodesk.Revit.DB.Document document, Guid uid)
  {
    // Redo also accepts a document whose attachment is only registered as unlinked.
    SteelAttDocument attach = SteelModelManager.Instance.GetAttachments(document);
    if (attach == null)
      attach = SteelModelManager.Instance.GetUnlinkedAttachments(document);
    if (attach != null)
    {
      var undoRedoIF = attach.GetUndoInfo();
      undoRedoIF.PerformUndoRedoStepOnDwg(document, uid, true);
    }
  }

  /// <summary>
  /// Returns true only when the undo info hands out a non-empty undo item id for this commit or
  /// rollback. The asynchronous steel changes are processed in either case, and afterwards the
  /// model is asserted to hold no pending changes.
  /// </summary>
  public bool CreateUndoItemForSteelElementsChanges(Document document, bool bCommitting, TransactionStatus status)
  {
    bool bRes = false;
    SteelAttDocument attachment = SteelModelManager.Instance.GetAttachments(document);
    if (attachment != null)
    {
      Guid iUndoItemId = attachment.GetUndoInfo().GetUndoItemIdForWarnings(bCommitting);
      if (iUndoItemId != Guid.Empty)
      {
        Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().CreateSteelElementsUndoItem(document, iUndoItemId);
        bRes = true;
      }
      attachment.GetUndoInfo().ProcessSteelElementsAsyncChangesOnEndOfTransaction(bCommitting, status);

      SCAssert.Assert(false == SteelDwgServices.Instance.Changes.AnyChanges(attachment.ExtModelId), "We should not have changes here !");
    }
    return bRes;
  }

  /// <summary>
  /// The outputs default to InvalidElementId and -1. They stay that way for a null document, an
  /// empty GUID or a document with no attachment.
  /// </summary>
  public void GetSubelementInfo(Autodesk.Revit.DB.Document document, Guid uid, out ElementId parendId, out int subelementKey)
  {
    parendId = ElementId.InvalidElementId;
    subelementKey = -1;
    if (document == null)
      return;
    if (uid == Guid.Empty)
      return;
    SteelAttDocument attachment = SteelModelManager.Instance.GetAttachments(document);
    if (attachment != null)
    {
      // Both lookups run inside a read-only fabrication transaction.
      using (FabricationReadOnlyTransaction svtr = new FabricationReadOnlyTransaction(document))
      {
        parendId = SteelModelUtilities.GetParentForSubelement(document, uid);
        subelementKey = attachment.SubelementsInfo.GetRvtSubelementId(uid);
      }
    }
  }

  public void ClearUndoItemInfo(Autodesk.Revit.DB.Document document, Guid undoItemId)
  {
    SteelAttDocument attachment = SteelModelManager.Instance.GetAttachments(document);
    if (attachment != null)
    {
      attachment.GetUndoInfo().ClearUndoItemInfo(undoItemId);
    }
  }

  /// <summary>
  /// Entering paste edit mode runs all queued steel model tasks for the document first.
  /// </summary>
  public void StartPasteEditMode(Document doc)
  {
    SteelModelManager.Instance.ExecuteAllTasks(doc);
  }

  /// <summary>
  /// StartDragging and EndDragging toggle DuringDragging on the per-document sync state, so each
  /// start needs a matching end to reset it.
  /// </summary>
  public void StartDragging(Autodesk.Revit.DB.Document Doc)
  {
    SteelModelSyncState state = SteelModelSyncState.Instance(Doc);
    state.DuringDragging = true;
  }
  public void EndDragging(Autodesk.Revit.DB.Document Doc)
  {
    SteelModelSyncState state = SteelModelSyncState.Instance(Doc);
    state.DuringDragging = false;
  }

  /// <summary>
  /// Turns a steel object's representation id into a drawing ObjectId. The handle string is parsed
  /// as hexadecimal, so "1A" becomes 26. A non-hex string makes Convert throw FormatException, and
  /// the lookup is done without creating a missing id.
  /// </summary>
  private Autodesk.AutoCAD.DatabaseServices.ObjectId GetAcadReprId(Autodesk.AutoCAD.DatabaseServices.Database db, Autodesk.AdvanceSteel.CADAccess.FilerObject fo)
  {
    Autodesk.AdvanceSteel.CADLink.Database.ObjectId stId = Autodesk.AdvanceSteel.CADAccess.DatabaseManager.GetReprId(fo);
    long n = Convert.ToInt64(stId.Handle, 16);
    Autodesk.AutoCAD.DatabaseServices.Handle s = new Autodesk.AutoCAD.DatabaseServices.Handle(n);
    Autodesk.AutoCAD.DatabaseServices.ObjectId id = db.GetObjectId(false, s, 0);
    return id;
  }

  public void RequestSteelModelUpdateOnUpgrader(Document doc, Guid upgraderGuid)
  {
    if (doc == null)
      return;
    // Upgraders are queued only while a document or a linked project is opening. DuringOpen and
    // DuringLinkProjectOpen are static, not per-document.
    if (SteelModelSyncState.DuringOpen ||
      (SteelModelSyncState.DuringLinkProjectOpen))
    {
      SteelModelSyncState syncState = SteelModelSyncState.Instance(doc);
      // A document that is in the middle of a connection handler upgrade does not queue the
      // upgrader.
      if (syncState != null && !syncState.DuringSCHUpgrade)
      {
        syncState.AddDwgUpgrader(doc, upgraderGuid);
      }
    }
  }

  /// <summary>
  /// Reads the detailed-parameter buffer of the handler's type and deserializes it into a filer.
  /// Returns null for a null document or handler, no attachment, a type that is not detailed or a
  /// zero buffer size.
  /// </summary>
  public static Autodesk.AdvanceSteel.ConstructionTypes.IFiler GetIFilerFromSCHType(Document doc, Revit.DB.Structure.StructuralConnectionHandler connRvt)
  {
    Autodesk.AdvanceSteel.ConstructionTypes.IFiler filCnt = null;
    if (doc == null || connRvt == null)
      return filCnt;
    SteelAttDocument attachment = SteelModelManager.Instance.GetAttachments(doc);
    if (attachment == null)
      return filCnt;
    Revit.DB.Structure.StructuralConnectionHandlerType stType = doc.GetElement(connRvt.GetTypeId()) as Revit.DB.Structure.StructuralConnectionHandlerType;
    if (stType != null)
    {
      if (stType.IsDetailed())
      {
        IntPtr fbBuffer = IntPtr.Zero;
        int bufferSize = stType.GetDetailedParametersBufferSize();
        if (bufferSize == 0)
          return filCnt;
        // The buffer manager is disposed at the end of the block, so the filer is deserialized
        // from the copied bytes while the buffer is still alive.
        using (Autodesk.SteelConnections.ASRvtGeomConversions.MarshalBufferManager buffManager = new Autodesk.SteelConnections.ASRvtGeomConversions.MarshalBufferManager(bufferSize))
        {
          stType.GetDetailedParameters(buffManager.Buffer, bufferSize);
          int initialOffset = 0;
          filCnt = SteelModelUtilities.DeserializeFiler(buffManager.GetBytes(), ref initialOffset); // only once there is single structure
        }
      }
    }
    return filCnt;
  }

  /// <summary>
  /// Returns null for a null document. An unknown document gets a new empty list that is not stored
  /// in dictTemporarySections.
  /// </summary>
  public static List<ElementId> GetTemporarySections(Document document)
  {
    if (document != null)
    {
      if (!dictTemporarySections.Keys.Contains(document))
        return new List<ElementId>();
      else
        return dictTemporarySections[document];
    }
    return null;
  }

}
