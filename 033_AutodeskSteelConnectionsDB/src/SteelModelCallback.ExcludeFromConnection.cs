using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Steel;

using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.CADLink.DebugNew;
using Autodesk.AdvanceSteel.CADLink;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.DotNetRoots.Lib;
using Autodesk.AdvanceSteel.DotNetRoots.Attributes;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.Modelling;

namespace Autodesk.SteelConnectionsDB
{
	/// <summary>
	/// Implementation of the interface ISteelModelCallback
	/// </summary>
	partial class SteelModelCallback : Revit.DB.Steel.ISteelModelCallback
	{

		/// <summary>
		/// When a user modifies the AS model and re-runs a connection, the connection will not update the members that was
		/// previously connected by that connection. Call this method to exclude those objects from the connection and also
		/// create the relevant revit elements for these objects. If the objects are not  excluded from connection, there
		/// can be mismatches between revit elements in document, AS objects in database and revit element attachments to AS objects.
		/// </summary>
		/// <remarks>This function assumes that the provided update transaction is already started on the document. </remarks>
		/// <param name="doc"> Revit Document </param>
		/// <param name="connId">Revit Id of the structural connection that has these objects connected</param>
		/// <param name="removedComponents"> list of references of AS objects that are currently connected by the connId structural connection</param>
		public void ExcludeFromConnectionAndCreateRevitElements(Autodesk.Revit.DB.Document doc, ElementId connId, IList<Reference> removedComponents)
		{
			// Each early return leaves the document untouched.
			if (doc == null || ElementId.InvalidElementId == connId)
				return;

			Element e = doc.GetElement(connId);
			if (e == null)
				return;

			SteelAttDocument att = SteelModelManager.Instance.GetAttachments(doc);
			if (att == null)
				return;

			// One entry per non-null reference, in input order; duplicates are kept.
			List<Guid> alltmguids = new List<Guid>();
			foreach (var v in removedComponents)
			{
				if (v !=null)
					alltmguids.Add(SteelElementProperties.GetFabricationUniqueID(doc,v));
			}


			Dictionary<string, Guid> addedObjsToAS = new Dictionary<string, Guid>();

			using (FabricationOnlyTransaction ft = new FabricationOnlyTransaction(doc, false,false,true))
			{
				// If the connection has no matching steel object, nothing is excluded, but the
				// transaction is still committed and the sync step below runs with an empty set.
				UserDefinedConnectionInstance udc = FilerObject.GetFilerObjectByHandle(att.RevitLink.GetExtHandle(connId)) as UserDefinedConnectionInstance;
				if (null != udc)
				{			
					foreach (Guid compId in alltmguids)
					{
						FilerObject prm = SteelModelManager.Instance.GetASObject(doc, compId);
						bool exclscalar = false;
						// A reference whose steel object cannot be found is skipped and gets no
						// Revit element.
						if (null == prm)
							continue;

						GeomObjectType type = GeomObjectType.kUNKNOWN;
						SteelModelManager.GetAssociatedObjectType(prm, out type);

						switch (type)
						{
							// Beams, centre-line beams and columns are always excluded once they
							// resolve to a steel object.
							case GeomObjectType.kBeam:
							case GeomObjectType.kBeamCL:
							case GeomObjectType.kColumn:
								exclscalar = true;
								break;

							case GeomObjectType.kBracingWGC:
							case GeomObjectType.kBracingHSS:
							case GeomObjectType.kBracingPipe:
							case GeomObjectType.kBracingRod:
								{
									AtomicElement atomicBrace = prm as AtomicElement;
									if (null == atomicBrace)
										continue;

									// Check if the brace is end connected to any objects that have the same connection attached.
									IEnumerable<Guid> accObjIds = HelperMethods.GetConnectedObjects(att.RevitLink, atomicBrace);
									foreach (Guid accObjId in accObjIds)
									{
										// A brace is excluded only when it end-connects to another
										// member in the removed set; its own id is skipped so a
										// brace listing itself does not count.
										if (!accObjId.Equals(compId) && alltmguids.Contains(accObjId))
										{
											exclscalar = true;
											break;
										}
									}
								}
								break;

							// Any other type is treated as a feature object and excluded only when
							// its owner is also being removed, so a stiffener leaves with its
							// beam. Objects that are not feature objects are skipped.
							default: // Feature objects, e.g. stiffeners
								{
									FeatureObject bp = prm as FeatureObject;
									if (null == bp)
										continue;

									FilerObject bo = bp.GetOwner();
									if (null != bo)
									{
										if (alltmguids.Contains(bo.GetUniqueId()))
										{
											exclscalar = true;
										}
									}
								}
								break;
						}
						if (exclscalar && !addedObjsToAS.ContainsKey(prm.Handle))
						{
							// Add throws on a duplicate handle, so each member must yield one
							// entry; the list is built from references, so a member referenced
							// twice is added and excluded only once.
							addedObjsToAS.Add(prm.Handle, prm.GetUniqueId());
							udc.ExcludeObjectsFromConnection(new ObjectId[] { prm.GetObjectId() });
						}
					}
					// Runs once after the loop, over the handles of every excluded object.
					FabricationTransaction.ValidateNewObjects(doc, addedObjsToAS.Keys);
				}
				// The exclusions are committed before the sync state and element creation below,
				// which run outside this transaction.
				ft.Commit();
			}

			// update all relevant attachments
			SteelModelSyncState syncState = SteelModelSyncState.Instance(doc);

			{
				// Take the chance to create only those object (or re-create) that were excluded from the connection
				HashSet<Guid> changedGuids = new HashSet<Guid>();
				foreach (Guid id in addedObjsToAS.Values)
					changedGuids.Add(id);
				// Only the excluded objects are marked as changed from the steel model, so only
				// their Revit elements are created again.
				syncState.SetChangesFromAS(changedGuids);

				// re-create the Revit elements of the new ASObjects
				Dictionary<string, ElementId> addedIdPairs = SteelModelManager.AddNewEnts2Rvt(doc, null, addedObjsToAS.Count > 0 ? addedObjsToAS : null, true);

				// if there were any pipe braces, then we need to flush the warnings that were created during re-creation of revit elements
				ISet<ElementId> flushedWarningElems = RvtExtWarnings.FlushWarnings(doc);

				// flush all the updated geomerties to graphics server
				if (flushedWarningElems.Count > 0)
				{
					// A graphics update is requested only for elements whose warnings were
					// flushed; the empty set means no element was modified.
					Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().RequestGraphicalUpdateForSteelElements(doc, flushedWarningElems,
																						new HashSet<ElementId>());  // no element modification					
				}
			}
		}

		/// <summary>
		/// Data-owning document may use this method to inform SteelConnections that a revit material was just removed from the document.
		/// </summary>
		/// <param name="doc"> Revit document </param>
		/// <param name="materialId"> Revit Id of the material that just got removed from document</param>
		public void MaterialWasRemoved(Autodesk.Revit.DB.Document doc, ElementId materialId)
		{
			// Get the handler of the model in this document (if any...)
			SteelAttDocument att = SteelModelManager.Instance.GetAttachments(doc);
			if (att == null)
				return;

			// update the default material provider using this information.
			att.DefProvider.RemoveMaterialFromCache(materialId);
		}

		/// <summary>
		/// Data-owning document may use this method to inform SteelConnections that a tagged revit object has just been recreated in the new
		/// document. Given this revit Id the steel connections should provide the new geometric tag that matches the old geometry. If no match is
		/// found then -1 should be returned.
		/// </summary>
		/// <param name="rvtElemId"> Revit Id of the revit element that has just been recreated in the new document after breaking connection </param>
		/// <param name="connUid"> Unique Id of the connection that was just broken in this document</param>
		/// <param name="nOldTag"> integer graphical tag of the geometry that was attached to the connection previously</param>
		/// <returns> if a geometry in the new document matched one from old document, then its graphical integer tag, else -1 should be returned</returns>
		public int GetGeomTagOnNewGeometryAfterBreakingConn(Autodesk.Revit.DB.Document doc, ElementId rvtElemId, Guid connUid, int nOldTag)
		{
			// An empty connection id is accepted only when the old tag is already -1; otherwise -1
			// is returned.
			if (doc == null || (connUid == Guid.Empty && nOldTag != -1))
				return -1;

			SteelAttDocument att = SteelModelManager.Instance.GetAttachments(doc);
			if (att == null)
				return -1;

			RvtExtLink rvtLink = att.RevitLink;
			if (rvtLink == null)
				return -1;

			AnnotationsGeomRefTagUpdater tagUpdater = new AnnotationsGeomRefTagUpdater(doc);

			// The handle is looked up before the transaction opens, and graphics are prepared for
			// this connection and element before the match.
			string connHandle = rvtLink.GetExtHandle(connUid);
			using (FabricationOnlyTransaction ft = new FabricationOnlyTransaction(doc, false, true, true))
			{
				tagUpdater.PrepareGraphicsForTagTransfer(connHandle, rvtElemId);
				int nNewTag = tagUpdater.GetNewMatchedGeomTagFromElem(rvtElemId, nOldTag);
				// Returning from inside the using block disposes the transaction without a Commit
				// call.
				return nNewTag;
			}

		}

		static Dictionary<Autodesk.Revit.DB.Document, List<ElementId>> dictTemporarySections = new Dictionary<Autodesk.Revit.DB.Document, List<ElementId>>();
	}
}
