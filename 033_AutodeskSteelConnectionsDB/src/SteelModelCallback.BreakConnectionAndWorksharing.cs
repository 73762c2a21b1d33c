using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using Autodesk.Revit.DB.Structure;
using Autodesk.SteelConnections.ASRvtGeomConversions;
using Autodesk.SteelConnectionsDB.Utils;

using Autodesk.AdvanceSteel.CADAccess;
using AD = Autodesk.AdvanceSteel.CADAccess;
using AIS = Autodesk.Internal.Steel;
using RData = Autodesk.Revit.DB;
using RDS = Autodesk.Revit.DB.Steel;

using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.SteelConnectionsDB.Logger;

namespace Autodesk.SteelConnectionsDB;

internal partial class SteelModelCallback : ISteelModelCallback
{
	public bool BreakConnection(Document doc, ElementId connectionId)
	{
		using var gatekeeper = new RvtExtWarnings.LazyFailureGatekeeper(doc);

		if (null == doc || ElementId.InvalidElementId == connectionId)
			return false;

		Element connection = doc.GetElement(connectionId);
		if (null == connection)
			return false;

		//Attachments info
		SteelAttDocument? attachments = SteelModelManager.Instance.GetAttachments(doc);

		var joints2Delete = new List<ElementId> { connectionId };
		if (attachments != null)
		{
			RvtExtLink rel = attachments.RevitLink;
			string extModelId = attachments.ExtModelId;

			// Handle the situation where there are some changes pending
			// This is something that should never happen as the user
			// has to save before the explode command is enabled.
			ChangesFromExt changes = SteelDwgServices.Instance.Changes;
			SCAssert.Assert(!changes.AnyChanges(extModelId), "We shouldn't have any changes here!! We didn't handle this situation!");
			var additionalNewItems = new Dictionary<string, Guid>();
			// Shared parameter values are read here, while the connection's subelements still
			// exist. TransferSharedParameters later copies them onto the parts the explode
			// produces.
			Dictionary<Guid, Dictionary<ElementId, ParameterValue>> mapSubElem2Params = GetSharedParameters(doc, connectionId);
			IList<Reference>? fabMemberReferences = null;
			// This must run before DelFromDb below. It reads the joint's created objects and
			// drivers from the Advance Steel object, and once the joint is deleted its handle no
			// longer resolves.
			PrepareDataForJointExplode(doc, rel, connectionId, additionalNewItems, joints2Delete);
			{
				using var fabTrans = new FabricationOnlyTransaction(doc, false, true, true);
				FilerObject? fObj = FilerObject.GetFilerObjectByHandle(rel.GetExtHandle(connectionId));
				if (null != fObj)
				{
					//we want to remove DB object manually because it does some logical checks for entity removal
					// part of which is to delete the driver user def point in case this is a user def joint.
					PassiveConstructionObject? pcObj = fObj as PassiveConstructionObject;
					// The flag is cleared only around DelFromDb so that the driven objects, which
					// become the exploded parts, survive the joint's removal. It is set back to
					// true afterwards so other joint deletions keep deleting their driven objects.
					if (pcObj != null)
						pcObj.ShouldDeleteDrivenWhenDeleteJoint = false;

					fObj.DelFromDb();
					if (pcObj != null)
						pcObj.ShouldDeleteDrivenWhenDeleteJoint = true;

					// The link is removed here because the Revit element itself is deleted after
					// this transaction commits, through joints2Delete.
					rel.RemoveLink(connection.Id);
					if (null != RDS.SteelElementProperties.GetSteelElementProperties(connection))
						RDS.SteelElementProperties.RemoveFromElement(connection);

					// The input member references are kept so that each member's external handle
					// can be mapped to its existing Revit id further down.
					fabMemberReferences = RDS.SteelConnectionUtil.GetInputMemberInfos(connection as StructuralConnectionHandler);
					if (fabMemberReferences != null)
					{
						SteelModelDynamicUpdater.FabricationConnectionExploded(doc
							, from t in (from u in fabMemberReferences select u != null ? RDS.SteelElementProperties.GetFabricationUniqueID(doc, u) : Guid.Empty)
							  where Guid.Empty != t
							  select t);
					}
				}

				FabricationTransaction.ValidateNewObjects(doc, additionalNewItems.Keys);
				fabTrans.Commit();
			}

			// remember once the connection has been exploded, 
			// geom related changes will appear on the updated elements from Advance Steel 
			doc.Delete(joints2Delete);
			var idsOfAddedItems = new HashSet<Guid>();
			idsOfAddedItems.UnionWith(additionalNewItems.Values);
			SteelModelSyncState.Instance(doc).SetChangesFromAS(idsOfAddedItems);

			// When nothing new was collected, null is passed rather than an empty dictionary.
			Dictionary<string, ElementId> newItemsMapping = SteelModelManager.AddNewEnts2Rvt(
					doc, null, additionalNewItems.Count > 0 ? additionalNewItems : null, true);

			if (fabMemberReferences != null)
			{
				foreach (Reference? fabMemberRef in fabMemberReferences)
				{
					if (fabMemberRef != null)
					{
						string handle = rel.GetExtHandle(fabMemberRef.ElementId);
						if (!string.IsNullOrWhiteSpace(handle))
						{
							// The indexer, not Add, is used, so a member handle already returned
							// by AddNewEnts2Rvt is overwritten instead of throwing. Existing
							// members then also take part in the parameter transfer.
							newItemsMapping[handle] = fabMemberRef.ElementId;
						}
					}
				}
			}

			// Finally transfer the shared parameters to the new items
			TransferSharedParameters(doc, newItemsMapping, mapSubElem2Params);

			HashSet<ElementId> elems2Update = RvtExtWarnings.FlushWarnings(doc);
			if (elems2Update.Count > 0)
			{
				Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().RequestGraphicalUpdateForSteelElements(doc, elems2Update, new HashSet<ElementId>());
			}
		}
		doc.Regenerate();
		return true;
	}

	private void PrepareDataForJointExplode(Document doc, RvtExtLink rel, ElementId connectionId, Dictionary<string, Guid> additionalNewItems, List<ElementId> idsToDel)
	{
		using (new FabricationReadOnlyTransaction(doc))
		{
			FilerObject? fObj = FilerObject.GetFilerObjectByHandle(rel.GetExtHandle(connectionId));
			if (null != fObj)
			{
				UserAutoConstructionObject? autoJoint = fObj as UserAutoConstructionObject;
				if (null != autoJoint)
				{
					// for the UAC objects we created objects during the creation phase so we need to delete their mirrors as well.
					foreach (FilerObject driven in autoJoint.CreatedObjects)
					{
						if (driven != null)
						{
							// Dictionary.Add throws if two created objects report the same handle.
							additionalNewItems.Add(driven.Handle, driven.GetUniqueId());
						}
					}

					foreach (ObjectId? drvId in autoJoint.Drivers)
					{
						UserDefinedPoint? udp = SteelModelManager.Instance.GetASObject(doc, drvId) as UserDefinedPoint;
						if (udp != null)
						{
							ElementId RVTId = rel.GetRevitId(drvId.Handle);
							if (RVTId != ElementId.InvalidElementId)
							{
								idsToDel.Add(RVTId);
							}
						}
					}
				}
				else
				{
					//generic user def joint 
					UserDefinedConnectionInstance udci = fObj as UserDefinedConnectionInstance;
					if (null != udci)
					{
						IEnumerable<ObjectId> drivens = udci.Drivens;
						foreach (ObjectId? driven in drivens)
						{
							string handle = driven.Handle;
							// A driven id with an empty handle is skipped and never looked up.
							if (handle != string.Empty)
							{
								FilerObject? objDriven = SteelModelManager.Instance.GetASObject(doc, handle);
								if (objDriven != null)
								{
									// Note that the Handle returned by the FilerObject can be different from the one the ObjectId return.
									// The ObjectId handle is an integer hex while the FilerObject handle is just the integer string.
									// We only want the guid from the driven objects.
									additionalNewItems.Add(objDriven.Handle, objDriven.GetUniqueId());
								}
								else
								{
									SCAssert.Assert(false, "Failed to open driven object");
								}
							}
						}
					}
				}
			}
		}
	}

	// This method takes all of the parameters found on an ivi and adds them to any new ivi created by the explode.

	// There is a second part.  An instance parameter set on an us_counterbolt is moved to the new khole created by the explode.
	// However, the user_cbolt_info created at the same time as the user_kholes is attached to the ivi and not directly to the Revit it.
	// The instance parameter set on the us_cbolt is also set on the user_cbolt_info.  This is part of the registration process.  

	// Note: parameters set on ivis that are no longer in the model are not handled.  
	// Those will be left in the revit file as unused parameters.
	private void TransferSharedParameters(
		Document doc, Dictionary<string, ElementId> newItemsMapping,
		Dictionary<Guid, Dictionary<ElementId, ParameterValue>> mapSubElem2Params)
	{
		// With no new items or no saved values, there is nothing to transfer.
		if (newItemsMapping.Count == 0 || mapSubElem2Params.Count == 0)
			return;

		SteelAttDocument? attachments = SteelModelManager.Instance.GetAttachments(doc);
		if (attachments == null)
			return;

		foreach (KeyValuePair<string, ElementId> pairIds in newItemsMapping)
		{
			// Subelements
			if (mapSubElem2Params.TryGetValue(attachments.RevitLink.GetExtUniqueId(pairIds.Key), out Dictionary<ElementId, ParameterValue>? mapParamIds) && mapParamIds.Count > 0)
			{
				Element newElement = doc.GetElement(pairIds.Value);
				if (newElement != null)
				{
					foreach (KeyValuePair<ElementId, ParameterValue> paramVal in mapParamIds)
					{
						if (doc.GetElement(paramVal.Key) is SharedParameterElement sharedParamElem)
						{
							Parameter existingParam = newElement.get_Parameter(sharedParamElem.GuidValue);
							if (existingParam != null)
							{
								switch (existingParam.StorageType)
								{
									case StorageType.Double:

										// If the saved value's type does not match the parameter's
										// storage type, that parameter is skipped and the value is
										// not converted. The same rule applies to the other three
										// cases.
										if (paramVal.Value is not DoubleParameterValue doubleParamValue)
											continue;

										existingParam.Set(doubleParamValue.Value);
										break;
									case StorageType.ElementId:
										if (paramVal.Value is not ElementIdParameterValue elemIdParamValue)
											continue;

										existingParam.Set(elemIdParamValue.Value);
										break;
									case StorageType.Integer:
										if (paramVal.Value is not IntegerParameterValue intParamValue)
											continue;

										existingParam.Set(intParamValue.Value);
										break;
									case StorageType.String:
										if (paramVal.Value is not StringParameterValue strParamValue)
											continue;

										existingParam.Set(strParamValue.Value);
										break;
								}
							}
						}
					}
				}
			}

			// Elements (this is for the parameters of the ivis)
			Guid guidOldVal = attachments.RevitLink.GetExtUniqueId(pairIds.Value);
			IDictionary<Guid, SubelementsInfo.SubelementInfo> mapRvtSubElem = attachments.SubelementsInfo.GetSubelementsIds(doc, guidOldVal);
			var syncSubelems = mapRvtSubElem.Keys.ToList();
			foreach (Guid asId in syncSubelems)
			{
				if (!mapSubElem2Params.TryGetValue(asId, out Dictionary<ElementId, ParameterValue>? tryToGetValue))
					continue;

				string newElemExtHndl = attachments.RevitLink.GetExtHandle(asId);
				Subelement newRvtElem = SteelModelUtilities.GetRvtSubelementFromASObjHandle(doc, newElemExtHndl);
				if (newRvtElem != null)
				{
					foreach (KeyValuePair<ElementId, ParameterValue> newValue in tryToGetValue)
					{
						ParameterValue pVal = newRvtElem.GetParameterValue(newValue.Key);
						// A value is set only when the subelement already carries that parameter.
						// Parameters are never added here.
						if (pVal != null)
							newRvtElem.SetParameterValue(newValue.Key, newValue.Value);
					}
				}
			}
		}
	}

	private Dictionary<Guid, Dictionary<ElementId, ParameterValue>> GetSharedParameters(Document doc, ElementId explConnId)
	{
		var mapSubElem2Params = new Dictionary<Guid, Dictionary<ElementId, ParameterValue>>();

		var paramFilteredElements = new FilteredElementCollector(doc).OfClass(typeof(SharedParameterElement));
		// When the document has no shared parameter elements at all, an empty map is returned and
		// the whole transfer is skipped.
		int numParams = paramFilteredElements.Count();
		if (numParams > 0)
		{
			var idsOfSubElements = new List<Guid>();
			SteelAttDocument? attachments = SteelModelManager.Instance.GetAttachments(doc);
			if (attachments != null)
			{
				Guid elemId = attachments.RevitLink.GetExtUniqueId(explConnId);
				IDictionary<Guid, SubelementsInfo.SubelementInfo> mapSubElem2RVId = attachments.SubelementsInfo.GetSubelementsIds(doc, elemId);
				idsOfSubElements = mapSubElem2RVId.Keys.ToList();
			}

			// Collect all the parameter values on the subelements themselves
			// Get the values on the subelements first so we can transfer it to the new subelement after completion.
			foreach (Guid asId in idsOfSubElements)
			{
				var currSubElemMap = new Dictionary<ElementId, ParameterValue>();
				Subelement rvtSubelement = SteelModelUtilities.GetRvtSubelementFromASGuid(doc, asId);
				if (rvtSubelement != null)
				{
					IList<ElementId> paramsOnSubelement = rvtSubelement.GetAllParameters();
					foreach (ElementId paramId in paramsOnSubelement)
					{
						if (doc.GetElement(paramId) is SharedParameterElement sharedParamElem)
						{
							ParameterValue value = rvtSubelement.GetParameterValue(paramId);
							if (value != null)
							{
								// Only these four value types are kept. They match the four
								// storage types TransferSharedParameters can write back.
								if (value is DoubleParameterValue || value is StringParameterValue || value is IntegerParameterValue || value is ElementIdParameterValue)
									currSubElemMap.Add(sharedParamElem.Id, value);
							}
						}
					}
				}

				// Subelements with no collected values get no entry, so the TryGetValue lookups
				// during transfer simply miss them.
				if (currSubElemMap.Count > 0)
					mapSubElem2Params[asId] = currSubElemMap;
			}
		}
		return mapSubElem2Params;
	}

	// From ISteelModelCallback
	public void ElementsDeleted(Document doc, IList<ElementId> arrIdsDeleted, IList<Guid> arrUidsDeleted)
	{
		SteelAttDocument? attachments = SteelModelManager.Instance.GetAttachments(doc);
		if (attachments != null)
		{
			// The updater is told about the deletion even when the uid list is null or empty. A
			// delete change is registered only for a non-empty list.
			SteelModelDynamicUpdater.ElementsDeleted(doc, arrUidsDeleted);

			if (null != arrUidsDeleted && arrUidsDeleted.Count > 0)
			{
				var oDelChange = new ChangeInfo_BasicChange(SteelElementChangeType.kDelete, arrUidsDeleted.ToHashSet());
				attachments.RevitChanges.RegisterChange(oDelChange);
			}
		}
	}

	// From ISteelModelCallback
	public ISteelElement GetObject(Document doc, Guid uid)
	{
		SteelModelSyncState syncState = SteelModelSyncState.Instance(doc);
		if (!syncState.DuringSCHUpgrade)
		{
			// There are two situations where we want to stop here.
			// 1/ We are during the open of a linked document.
			// 2/ We are during an open of the document. In that case the element is recorded
			//    so that it gets refreshed once the open has completed.
			bool clearElementList = false;
			// No proxy is handed out while a linked document opens. During the open of a host
			// document, the uid is recorded so the element is refreshed once the open completes.
			if (SteelModelSyncState.DuringLinkProjectOpen && doc.IsLinked)
			{
				return null;
			}
			else if (SteelModelSyncState.DuringOpen && !doc.IsLinked)
			{
				clearElementList = true;
			}

			if (clearElementList)
			{
				syncState.AddElementIdRequiringRefresh(uid);
				return null;
			}
		}

		SteelAttDocument? attachments = SteelModelManager.Instance.GetAttachments(doc);
		if (attachments != null)
		{
			RvtExtLink rel = attachments.RevitLink;
			if (null != rel)
			{
				string ret = rel.GetExtHandle(uid);
				// A uid with no external handle gets no proxy. If there are no attachments or no
				// link, a proxy is still created.
				if (string.IsNullOrEmpty(ret))
					return null;
			}
		}
		return new SteelElementProxy(doc, uid);
	}

	// From ISteelModelCallback
	public bool ProjectBecomesCentral(Document doc)
	{
		// ret is never changed, so this always returns true.
		bool ret = true;
		SteelAttDocument? steelAttachmentDocument = SteelModelManager.Instance.GetAttachments(doc);
		if (steelAttachmentDocument != null)
		{
			SteelModelInfo? currMI = SteelModelInfo.Instance(doc);
			if (currMI != null)
			{
				RvtExtLink rel = steelAttachmentDocument.RevitLink;
				if (rel != null)
				{
					IEnumerable<ObjectId> all = ElementSelection.GetAllASElements(doc);
					// The increment covers every Advance Steel element in the document, keyed by
					// the external unique id of each handle.
					var ch = new SteelModelChangesIncrement(all.Select((ObjectId id) => rel.GetExtUniqueId(id.Handle)));
					// This was done at SteelModelManager.ReconcileModelWhenOpenedReadMode but we need to do this (for incremental changes)
					// while we are in ReadMode (before switching to write mode)
					// We need to remember that this is a local only change.
					ch.ResolveChanges(doc, true);

					byte[]? data = ch.GetBinaryData();
					if (data != null)
					{
						using (var abd = new MarshalBufferManager(data))
						{
							currMI.SetExtModelLocalChangesIncrement(ch.Id, abd.Buffer, abd.BufferSize);
						}
					}
					else
					{
						// When the increment yields no binary data, any stored local increment is
						// cleared, so a stale one is not kept.
						currMI.ResetLocalIncrementalChanges();
					}

					// This will ensure that when nothing has changed, the file will not be saved, as per customer request.
					steelAttachmentDocument.ModelChanges = null;
				}
			}
		}
		return ret;
	}

	// From ISteelModelCallback
	public bool ReloadLatest(Document doc, string strCentralExtModelId, int nAlreadySyncdChanges)
	{
		bool ret = SteelModelManager.Instance.ReloadLatest(doc, strCentralExtModelId, nAlreadySyncdChanges);
		return ret;
	}

	// From ISteelModelCallback
	// This function is called before the Revit model is synchronized to the central.
	public bool PrepareForCheckin(Document doc)
	{
		return SteelModelManager.Instance.PrepareForCheckin(doc);
	}

	// From ISteelModelCallback
	public bool SaveModelData(Document doc)
	{
		return SteelModelManager.Instance.SaveAttachedModel(doc);
	}

	// From ISteelModelCallback
	// This function is called when the Checkin has ended.
	public void CheckinEnded(Document doc)
	{
		SteelModelManager.Instance.CheckinEnded(doc);
	}

	// From ISteelModelCallback
	public void DelayedPropagationStarted(Autodesk.Revit.DB.Document doc)
	{
		//empty
	}

	public void DelayedPropagationEnded(Document doc)
	{
		RefreshElements(doc);
	}

	public void GetElementsToCheckout(Document doc, out ISet<ElementId> ids)
	{
		// Get elements and clear the state.
		ids = SteelModelDynamicUpdater.GetElements2Checkout(doc);
		// The set is cleared right after it is read, so each element is handed out for checkout
		// only once.
		SteelModelDynamicUpdater.Clear(doc);
	}

	public bool AreChangesRegistered(Document doc)
	{
		bool ret = false;
		SteelAttDocument? steelAttachmentDocument = SteelModelManager.Instance.GetAttachments(doc);
		if (null != steelAttachmentDocument)
		{
			// Steel specific only, we need to check shared only as we don't look at non shared changes.
			ChangesFromRvt changesFromRevit = steelAttachmentDocument.RevitChanges;
			// This is true as soon as any Revit-side change is registered for the steel model.
			ret = changesFromRevit.Any();
		}
		return ret;
	}

	public void UpdateExternalModel(Document doc)
	{
		bool needsCreate = true;
		SteelAttDocument? attachments = SteelModelManager.Instance.GetAttachments(doc);
		if (attachments != null)
		{
			// NewlyCreated later ends up true only when the document had no attached model before
			// this call.
			needsCreate = false;
			// close and reopen, this will do the latest sync of this project, as it is guaranteed to be
			// related. It is very much like doing a "sync to AS project".
			// This function is needed when updating the AS version or Revit version
			SteelModelManager.Instance.CloseAttachedModel(doc);
		}

		RDS.SteelModelInfo? mi = RDS.SteelModelInfo.Instance(doc);
		// A blank id takes this branch, so LoadAttachedModel is never reached with it.
		if (string.IsNullOrWhiteSpace(mi.ExtModelId))
		{
			// The modelId is empty, we need to clear the related info from the SteelModelInfo object as well.
			// Also do not call LoadAttachment in this case as it will throw.
			var docSyncState = SteelModelSyncState.Instance(doc);
			if (docSyncState != null)
				docSyncState.ResetState();
		}
		else
		{
			SteelModelManager.Instance.LoadAttachedModel(doc, RDS.SteelModelFlavour.SHARED_ONLY, 0 /*use the one in the document*/, null /*Not project info */);

			attachments = SteelModelManager.Instance.GetAttachments(doc);
			if (attachments != null)
			{
				attachments.NewlyCreated = needsCreate;
				// Subelement info is reset after the reload so it is rebuilt against the reloaded
				// model.
				attachments.SubelementsInfo.ResetAll();
			}
		}

		// An empty list is passed to clear the cache for external entities.
		var mapExpNet2RvtId = new List<Guid>();
		// clear the cache as some of the data "might" have changed in version updates
		RDS.SteelModelManager.GetInstance().ClearSubElementsCacheForExternalEntities(doc, mapExpNet2RvtId);
	}

	private void CreateWeld(Document doc, Element element, IList<Guid> membersToConnect, XYZ pickPoint)
	{
		// An empty member list creates no weld point.
		if (membersToConnect.Count == 0)
			return;

		var filerObjects = new List<FilerObject>();
		foreach (Guid member in membersToConnect)
		{
			FilerObject obj = SteelModelManager.Instance.GetASObject(doc, member);
			if (obj != null)
				filerObjects.Add(obj);
		}

		if (filerObjects.Any())
		{
			// The pick point is converted from Revit coordinates and scaled to millimetres before
			// the weld point is placed.
			Autodesk.AdvanceSteel.Geometry.Point3d location = GeometryConversion.ToPoint(pickPoint).ScaleToMM();
			var weldPoint = new WeldPoint(location, Vector3d.kXAxis, Vector3d.kYAxis);
			// The weld point is written to the database before Connect, and only then attached to
			// the Revit element by its unique id.
			weldPoint.WriteToDb();
			weldPoint.Connect(filerObjects.ToArray());
			RDS.SteelElementProperties.AddToElement(element, weldPoint.GetUniqueId(), true);
		}
	}
}
