using sysIo = System.IO;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using Autodesk.SteelConnections.ASRvtGeomConversions;
using Autodesk.SteelConnections.ASRvtModeler;
using Autodesk.SteelConnectionsDB.Settings;
using Autodesk.SteelConnectionsDB.Transactions;
using Autodesk.SteelConnectionsDB.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using Autodesk.SteelConnectionsDB.Tasks;
using Document = Autodesk.Revit.DB.Document;

namespace Autodesk.SteelConnectionsDB {
	/// <summary>
	/// Scope for one edit of the fabrication data attached to a Revit document. Construction marks
	/// the attachments as inside a transaction; Commit or CancelTransaction ends it, and Dispose
	/// cancels when neither was called. A write transaction cannot nest; read-only ones nest by
	/// counting Embedded.
	/// </summary>
	public class FabricationOnlyTransaction : IDisposable {
		/// <summary>
		/// Stays true when no attachments or no AS document exist, so Commit and Cancel then do
		/// nothing.
		/// </summary>
		private bool            _isFinished = true;
		private bool			_isReadOnly = true;
		private bool			_bAskRevit2UpdateGraphics = true;
		private bool			_allowASChangesPropagation = false;
		private SteelAttDocument _attachments = null;
		private DocumentAccess	_da = null;
		private IASTask			_task = null;
		private IDictionary<Guid, Guid> _oldNewUidDictionary = null;
		internal Dictionary<Guid, SteelElementGeometryHistoryData> _HistoryData = null;
		internal ValidateChanges _validator = null;

		internal bool IsReadOnly
		{
			get { return _isReadOnly; }

			set { _isReadOnly = value;  }
		}

		internal bool IsFinished
		{
			get
			{
				return _isFinished;
			}

			set
			{
				_isFinished = value;
			}
		}

		internal bool AskRevit2UpdateGraphics
		{
			get
			{
				return _bAskRevit2UpdateGraphics;
			}

			set
			{
				_bAskRevit2UpdateGraphics = value;
			}
		}

		internal bool AllowASChangesPropagation
		{
			get
			{
				return _allowASChangesPropagation;
			}
			set
			{
				_allowASChangesPropagation = value;
			}
		}

		/// <summary>
		/// A duplicate Guid in data makes Dictionary.Add throw. A non-null history switches
		/// geometry update to the stored-data path instead of regeneration.
		/// </summary>
		internal void SetHistoryData(IList<SteelElementGeometryHistoryData> data)
		{
			_HistoryData = new Dictionary<Guid, SteelElementGeometryHistoryData>();

			foreach (var d in data)
			{
				_HistoryData.Add(d.GetGuid(), d);
			}
		}

		/// <summary>
		/// Maps subelement ids from the previous fabrication transaction to ids in this task. Used
		/// to adapt loaded geometry history and subelement maps.
		/// </summary>
		internal IDictionary<Guid, Guid> OldNewObjectsDictionary
		{
			set { _oldNewUidDictionary = value; }
		}


		internal delegate void OnAttachmentModified(SteelAttDocument sad);
		/// <summary>
		/// Raised only after a write commit made outside a task.
		/// </summary>
		internal static event OnAttachmentModified AttachmentsModified;
		
		internal delegate void ValidateChanges ( SteelModelChanges smc );


		/// <summary>
		/// Task constructor, always a write transaction. Unlike the other constructor, it does not
		/// refuse to start while async tasks are queued.
		/// </summary>
		internal FabricationOnlyTransaction ( Document doc, IASTask task, bool bAllowASChangesPropagation=true )
        {
			_isFinished = true;
			_bAskRevit2UpdateGraphics = true;
			_allowASChangesPropagation = bAllowASChangesPropagation;
			_isReadOnly = false;
			_task = task;

			bool success = SteelModelManager.Instance.CreateAttachedModel ( doc );
            SCAssert.Assert(success, "Cannot add fabrication information");

            SteelAttDocument sad = SteelModelManager.Instance.GetAttachments(doc);

			if ( sad != null )
			{
				// Transactions nesting is illegal
				if ( sad.TransInfo != null )
				{
					SCAssert.Assert ( false, "Illegal nesting of fabrication transactions" );
					throw new System.InvalidOperationException ( "cannot start a fabrication transaction while another one is already started" );
				}

				Autodesk.AdvanceSteel.DocumentManagement.Document ASDoc = sad.ASDoc;
				if ( ASDoc != null )
				{
					_isFinished = false;
					_attachments = sad;

					// Mark metadata as being within a fabrication transaction
					sad.TransInfo = new SteelAttDocument.TransactionInfo { ReadOnly = _isReadOnly, Embedded = 1 };

					// Opens the CAD undo segment that Commit closes and Cancel rolls back with a
					// single undo step.
					bool markStart = SteelDwgServices.Instance.Enabler.MarkUndoStart ( sad.Db.CADDatabase );
					SCAssert.Assert ( markStart, "Mark undo start failed" );
					
					_da = new DocumentAccess ( ASDoc, _isReadOnly, _allowASChangesPropagation );
				}
			}
		}

		internal FabricationOnlyTransaction(Document doc, bool isReadOnly = false, bool bAskRevit2UpdateGraphics = true, bool bAllowASChangesPropagation=true, bool withWarnings = false)
        {
            _withWarnings = withWarnings;
            _isFinished = true;
			_isReadOnly = isReadOnly;
			_bAskRevit2UpdateGraphics = bAskRevit2UpdateGraphics;
			_allowASChangesPropagation = bAllowASChangesPropagation;

			bool success = SteelModelManager.Instance.CreateAttachedModel(doc);
            SCAssert.Assert(success, "Cannot add fabrication information");

            SteelAttDocument sad = SteelModelManager.Instance.GetAttachments(doc);

            if ( sad != null )
            { 
				var transInfo = sad.TransInfo;
				if ( transInfo != null )
				{
					// Nested read transactions are ok, they don't touch the database portion of the model
					if ( _isReadOnly )
						++transInfo.Embedded;
					else
					{
						// Starting a write transaction while write transaction is already active is a bug
						SCAssert.Assert ( false, "Illegal nesting of fabrication transactions" );
						throw new System.InvalidOperationException ( "cannot start a fabrication transaction while another one is already started" );
					}
				}
                
				if ( !_isReadOnly )
				{ 
					// We are about to start a write transaction, but asynchronous tasks are in progress that surely write
					// to the AS document. We cannot proceed with a write transaction without finishing these async tasks first
					TasksQueue queue = sad.Tasks;
					// Checked only for writes, because queued tasks write to the AS document.
					if ( queue != null && queue.Any () )
					{
						SCAssert.Assert ( false, "Illegal start of fabrication transaction while fabrication tasks are executting" );
						throw new System.InvalidOperationException ( "cannot start a fabrication transaction while asynchronous fabrication tasks are queued for execution" );
					}
				}
				
                Autodesk.AdvanceSteel.DocumentManagement.Document ASDoc = sad.ASDoc;
                if (ASDoc != null)
                {
					_isFinished = false;
					_attachments = sad;

					// Mark metadata as being within a fabrication transaction
					if ( transInfo == null )
					{
						sad.TransInfo = new SteelAttDocument.TransactionInfo { ReadOnly = _isReadOnly, Embedded = 1 };
					}

					if ( !_isReadOnly )
					{ 
						bool markStart = SteelDwgServices.Instance.Enabler.MarkUndoStart ( sad.Db.CADDatabase );
						SCAssert.Assert ( markStart, "Mark undo start failed" );
					}
					
					_da = new DocumentAccess ( ASDoc, _isReadOnly, _allowASChangesPropagation );
				}
			}
		}

		/// <summary>
		/// Discards changes, ends the transaction and, for writes, rolls back the CAD changes made
		/// since MarkUndoStart. Calling it again after finishing does nothing.
		/// </summary>
		public virtual void CancelTransaction ()
		{
			if ( !_isFinished )
			{
				// Set first so a throwing discard or a second call cannot end the transaction
				// twice.
				_isFinished = true;
				if ( _da != null )
				{
					try
					{
						_da.DiscardAllChanges();
					}
					catch (Exception)
					{
						// Disposes the access even when discard throws, then rethrows. Transaction
						// info is then left set.
						_da.Dispose ();
						_da = null;
						throw;
					}

					_da.Dispose();
					_da = null;
				}
				else
				{
					SCAssert.Assert ( false, "How can we have an invalid document access inside a valid transaction?" );
				}

				// End the fabrication transaction
				if ( _attachments != null )
				{
					var transInfo = _attachments.TransInfo;
					if ( transInfo != null )
					{
						if ( transInfo.Embedded == 1 )
							_attachments.TransInfo = null;
						else
						{
							--transInfo.Embedded;
							SCAssert.Assert ( _isReadOnly, "Unexpected nested write transaction" );
						}
					}
					else
						SCAssert.Assert ( false, "Missing transaction information on cancel" );

					// Pending external changes are dropped so a later commit does not merge them.
					if ( _attachments.TransInfo == null || _attachments.TransInfo.ReadOnly )
						SteelDwgServices.Instance.Changes.ClearChanges ( _attachments.ExtModelId );

					if ( !_isReadOnly )
					{ 
						// In a write transaction, undo the synchronization of the AC changes and mark the undo end
						if ( _attachments.Db != null )
						{
							Autodesk.AdvanceSteel.CADLink.Database.Database db = _attachments.Db.CADDatabase;
							if ( db != null )
							{
								// Mark the end of undo segment
								bool markEnd = SteelDwgServices.Instance.Enabler.MarkUndoEnd ( db );

								// Roll back any changes to the AC model made during the transaction
								// Don't use MarkUndoAll as that will rollback any user's changes to the model after these changes
								bool undoAll = SteelDwgServices.Instance.Enabler.Undo ( db, 1 );
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// True only while the outermost open transaction on the document is a write.
		/// </summary>
		public static bool IsWriteTransactionStarted ( Document doc )
		{
			bool isWriteTransactionStarted = false;

			SteelAttDocument att = SteelModelManager.Instance.GetAttachments(doc);
			if ( att != null )
			{
				var transInfo = att.TransInfo;
				if ( transInfo != null )
				{
					isWriteTransactionStarted = !transInfo.ReadOnly;
				}
			}

			return isWriteTransactionStarted;
		}

        public virtual void Commit()
        {
			Commit ( null );
			// With warnings on, the warnings the changes raised go to the document with the commit.
			if ( _withWarnings && _attachments?.RvtDoc != null )
				RvtExtWarnings.FlushWarnings ( _attachments.RvtDoc );
		}

		private readonly bool _withWarnings;

	    /// <summary>
	    /// smc may be null. A read-only commit only discards and ends nesting. A write commit
	    /// merges external changes, runs the validator, updates caches and undo, and notifies
	    /// listeners.
	    /// </summary>
	    internal void Commit ( SteelModelChanges smc )
		{
			if (!_isFinished)
			{
				_isFinished = true;

				if ( _da != null )
				{
					try
					{
						if ( _isReadOnly )
							_da.DiscardAllChanges();
						else
							_da.Commit ();
					}
					catch (Exception)
					{
						_da.Dispose ();
						_da = null;
						throw;
					}

					_da.Dispose();
					_da = null;
				}
				else
				{
					SCAssert.Assert ( false, "How can we have an invalid document access inside a valid transaction?" );
				}

				// End the fabrication transaction
				if ( _attachments != null )
				{
					var transInfo = _attachments.TransInfo;
					if ( transInfo != null )
					{
						if ( transInfo.Embedded == 1 )
							_attachments.TransInfo = null;
						else
						{
							--transInfo.Embedded;
							SCAssert.Assert ( _isReadOnly, "Unexpected nested write transaction" );
						}
					}
					else
						SCAssert.Assert ( false, "Missing transaction information on dispose" );

					if ( !_isReadOnly )
					{ 
						// In a write transaction, save the AC changes mark the undo end
						// Don't mark the undo point at the active transaction end, as subsequent modifications might happen outside of any transaction

						Guid undoId = Guid.Empty;

						// Deviation: for file open, the document is not available neither for read nor write.
						// Makes no sense to create undo item at this stage
						if ( !SteelModelSyncState.DuringOpen && _task == null )
						{
							// Get the uid for the active Revit's Undo transaction
							undoId = _attachments.GetUndoInfo ().GetUndoItemIdForSteelElementsSyncChanges ();
							if ( Guid.Empty == undoId )
								SCAssert.Assert ( false, "Why do we get invalid uid for Undo here" );
							else
								Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance ().CreateSteelElementsUndoItem ( _attachments.RvtDoc, undoId );
						}

						if ( smc == null )
							smc = new SteelModelChanges();

						ChangesFromExt ext = SteelDwgServices.Instance.Changes;
						// External changes recorded during the transaction are merged into smc
						// before validation, so the validator sees them.
						if ( ext.AnyChanges ( _attachments.ExtModelId ) )
						{
							var t = ext.GetChanges ( _attachments.ExtModelId );
							// Merge changes
							if ( t != null )
								smc.SetFrom ( t );
						}

						// Let the validator inspect the changes, then merge any changes it produced
						if ( _validator != null )
						{
							_validator ( smc );
							// Changes the validator caused are merged again afterwards, so cache
							// and map updates include them.
							if ( ext.AnyChanges ( _attachments.ExtModelId ) )
							{
								var v = ext.GetChanges ( _attachments.ExtModelId );
								if ( v != null )
									smc.SetFrom ( v );
							}
						}

						// Perform all incremental updates, both to internal Revit data as well as to provoke invalidation of derived data
						// and regeneration of "dirty" SEs
						var rvtUpdater = new RevitUpdater ( _attachments.RvtDoc );
						// Must run before MarkUndoEnd so the cache and map writes fall inside the
						// same CAD undo segment.
						FinishFabricationModelChanges ( smc, rvtUpdater );

						// Mark the end of undo changes, but don't mark Undo yet as modifications might happen after the fabrication transaction end
						bool markEnd = SteelDwgServices.Instance.Enabler.MarkUndoEnd ( _attachments.Db.CADDatabase );
						SCAssert.Assert ( markEnd, "Mark undo end failed" );

						// Undo post-processing runs when an undo item was created, or during an
						// SCH upgrade even without one.
						bool needUndoProcessing = Guid.Empty != undoId;
						if ( !needUndoProcessing )
						{
							SteelModelSyncState state = SteelModelSyncState.Instance ( _attachments.RvtDoc );
							if ( state != null && state.DuringSCHUpgrade )
								needUndoProcessing = true;
						}

						if ( needUndoProcessing )
						{ 
							// Post process with Undo Service to refresh UI
							string errorMsg = null;
							_attachments.GetUndoInfo ().HandleModelChanges ( undoId, ref errorMsg, rvtUpdater, _bAskRevit2UpdateGraphics );
						}

						if ( _task == null && AttachmentsModified != null )
							AttachmentsModified ( _attachments );
					}
				}
			}
		}

		/// <summary>
		/// Geometry is updated before subelement maps.
		/// </summary>
		private void FinishFabricationModelChanges ( SteelModelChanges smc,  RevitUpdater rvtUpd )
		{
			// Update the geometry cache for the changed objects
			updateChangedObjectsGeometry(smc);

			// Update the subelements information, if needed
			updateSubelementsMaps(smc, rvtUpd);
		}
		
		/// <summary>
		/// Updates the geometry cache for the new and changed objects.
		/// </summary>
		private void updateChangedObjectsGeometry(SteelModelChanges smc)
        {
            // Deviation: regeneration should not occur here,
            // smc with the tasks needing the updated geometry exists only in the context of the fabrication transaction
            // and when the transaction is finished then the smc is also finished

            Stopwatch sw = null;  // time statistics
            if (SteelDwgSettingsManager.Instance.EnableAudit == true)
            {
                sw = Stopwatch.StartNew();
                int keysInChanges = 0;
                if (smc != null)
                    keysInChanges += smc.NewItems.Count + smc.ChangedItems.Count;
                ApplicationUtilities.WriteJournalComment("Cyborg: Update changed objects geometry: " + keysInChanges.ToString() + " objects", true);
            }

            // Set, so an item both new and changed is processed once.
            var changedItems = new HashSet<Guid>();
            if ( smc != null )
			{
                changedItems.UnionWith(smc.NewItems.Values);
                changedItems.UnionWith(smc.ChangedItems.Values);

				if ( _attachments != null )
				{
					Document rvtDoc = _attachments.RvtDoc;
					if ( rvtDoc != null )
					{
						// If we are transacting through the persistent model, cache the generation data history of the valid changed SEs and
						// regenerate the changed SEs
						bool transactingThroughPersistent = Application.IsPrimaryProcess ();

						if ( _HistoryData != null )
						{
							//We use now the stored data to avoid compute
							using ( DocumentAccess da = SteelModelManager.Instance.GetASLowLevelModelAccess ( _attachments, false ) )
							{
								foreach ( var oid in changedItems )
								{
									var curData = getCachedGeometryDataForObjectFromTransactionTask ( oid );
									if ( curData != null )
									{
										int nSize = curData.GetGeometryGenerationHistorySize ();
										// A zero-size history is skipped, so such objects keep
										// their previous graphical data.
										if ( nSize > 0  )
										{
											using ( var marshaller = new MarshalBufferManager ( nSize ) )
											{
												curData.GetGeometryGenerationHistory ( marshaller.	Buffer );
												var fo = SteelModelManager.Instance.GetASObject ( rvtDoc, oid );
												if ( null != fo )
												{
													AsyncRvtDataSerializer.SaveGraphicalData( fo, marshaller.GetBytes() );
												}
											}
										}
									}
								}
								da.Commit ();
							}
						}
						else
						{	// For non-persistent model, regenerate the changed elements and store the geometry in container indexed by uid
							SteelElementTempGeometryContainer container = Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().GetSteelElementTempGeometryContainer(_attachments.RvtDoc);
							if (container != null)
							{
								// Reset before regeneration, so the container holds only this
								// commit's objects.
								container.Reset();
							}

							// Opened read-only when not in the primary process. Saving graphical
							// data only happens in the primary process.
							using ( DocumentAccess da = SteelModelManager.Instance.GetASLowLevelModelAccess ( _attachments, !transactingThroughPersistent ) )
							{
								foreach ( var oid in changedItems )
								{
									using ( GeomDisposeHelper helper = new GeomDisposeHelper () ) 
									{
										var fo = SteelModelManager.Instance.GetASObject ( rvtDoc, oid );
										if ( null != fo)
										{
											var hist = AsyncRvtDataSerializer.LoadGraphicalData(fo);
											if (hist != null)
											{
												if (this._oldNewUidDictionary != null)
													hist.Adapt(this._oldNewUidDictionary);
											}
												
											helper.graphicalData = SteelGraphicsUtilities
                                                .GetGraphics(rvtDoc /*Should not be needed here*/, fo, out helper.fineGrep,
													out helper.mediumGrep, out helper.coarseGrep, out helper.trf, hist, false);

											if ( transactingThroughPersistent )
												AsyncRvtDataSerializer.SaveGraphicalData ( fo, helper.graphicalData );
											

											if ( null != container )
											{
												storeGeometryDataCacheForObject (container, fo, ref helper.fineGrep, ref helper.mediumGrep, ref helper.coarseGrep, helper.trf, helper.graphicalData);
											}
										}
									}
								}
								da.Commit ();
							}
						}
					}
				}
			}
            if (SteelDwgSettingsManager.Instance.EnableAudit == true)
            {
                // sw is non-null only if audit was already enabled at the start; toggling
                // EnableAudit in between would fail here.
                sw.Stop();
                ApplicationUtilities.WriteJournalComment("Cyborg: Update changed objects geometry: " + sw.ElapsedMilliseconds.ToString() + " milliseconds", true);
            }
        }

		/// <summary>
		/// Recompute the subelements' to main element map for the changed elements. For changed main elements, update the current subelements
		/// data instead of rebuilding it from scratch
		/// </summary>
		private void updateSubelementsMaps ( SteelModelChanges smc, RevitUpdater rvtUpd )
		{
			if ( smc != null && smc.AnyChanges() )
			{
				var added_changed = new HashSet< Guid >();
                added_changed.UnionWith(smc.NewItems.Values);
                added_changed.UnionWith(smc.ChangedItems.Values);

				var added_changed_erased = new HashSet < Guid >(added_changed);
                added_changed_erased.UnionWith ( smc.ErasedItems.Values);
				
				if ( added_changed_erased != null && _attachments != null )
				{
					SubelementsInfo subelementsInfo = _attachments.SubelementsInfo;
					if ( subelementsInfo != null )
					{
						if ( rvtUpd != null )
							rvtUpd.CollectChangedElements ();

						// Remove subelements map for erased items and add a mapping for the main changed items
						_attachments.SubelementsInfo.Reset ( added_changed_erased );

						Document rvtDoc = _attachments.RvtDoc;
						if ( rvtDoc != null )
						{
							using ( DocumentAccess da = SteelModelManager.Instance.GetASLowLevelModelAccess ( _attachments ) )
							{
								// Process changed items: find their main element, obtain a new one that maps the changed unsynchronized item
								// to the main element and include this mapping in the set of main elements to be rebuilt
								var main_set = new HashSet < Guid > ();
                                foreach ( var item in added_changed )
								{
									Guid id = subelementsInfo.GetMainElement ( item );
									if ( Guid.Empty == id )
									{
										// An item with no known main element is integrated. If
										// that yields Guid.Empty it is skipped.
										id = subelementsInfo.IntegrateElement ( rvtDoc, item );
										if ( Guid.Empty != id )
											main_set.Add(id);
									}
									else
										main_set.Add(id);
								}

								// Rebuild the subelements information for the main elements affected and store it in the graphical history data on the main element
								foreach ( var id in main_set )
								{
									var foMain = SteelModelManager.Instance.GetASObject ( rvtDoc, id );
									if ( null != foMain )
									{
										IDictionary<Guid,SubelementsInfo.SubelementInfo> subelms = null;

										// Obtain the subelements info
										subelms = AsyncRvtDataSerializer.LoadSubelementsData ( foMain );

										// If map between subelements id present in the transaction task and subelements id in the previous fabrication transaction is loaded, apply it
										if ( ( subelms != null ) && (_oldNewUidDictionary != null) )
										{
											var subelmsNew = new Dictionary<Guid, SubelementsInfo.SubelementInfo>();
											foreach ( var info in subelms )
											{
												Guid valNew;
												// Entries missing from the old-to-new map are
												// dropped from the rebuilt set.
												if ( _oldNewUidDictionary.TryGetValue( info.Key, out valNew ) )
												{
													SubelementsInfo.SubelementInfo subelInfoNew = info.Value;
													subelInfoNew.subId = valNew;
													subelmsNew.Add ( valNew, subelInfoNew );
												}
												else
												{
													SCAssert.Assert ( false, "Subelement missing from adapter dictionary" );
												}
											}
											subelms = subelmsNew;
										}
										
										// Build the entire subelements id for the main element
										IDictionary< Guid, Guid > newEntries = null;
										newEntries = subelementsInfo.BuildSubelementsIds(id, subelms);
										AsyncRvtDataSerializer.SaveSubelementsData(foMain, newEntries);
									}
								}

								da.Commit ();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the generation history for a valid object from the next transaction task.
		/// </summary>
		private SteelElementGeometryHistoryData getCachedGeometryDataForObjectFromTransactionTask(Guid id)
		{
		    SteelElementGeometryHistoryData geometryHistoryData = null;
		    
            if (_HistoryData != null)
                _HistoryData.TryGetValue(id, out geometryHistoryData);

			return geometryHistoryData;
		}

		/// <summary>
		/// Only in a task context. Missing levels of detail become empty lists so SetGraphics
		/// always receives three lists. History is stored only when it serializes to at least one
		/// byte.
		/// </summary>
		private void storeGeometryDataCacheForObject ( SteelElementTempGeometryContainer container, FilerObject fo, 
						ref IList<GeometryObject> fineGrep, ref IList<GeometryObject> mediumGrep, ref IList<GeometryObject> coarseGrep,
						Transform trf, GraphicsGenerationDataHistory ggdh)
		{
			// Task context expects the container
			if (_task != null && (null != fo) && (container != null))
			{
				if ( null != fineGrep || null != mediumGrep || null != coarseGrep )
				{
					SteelElementGeometryData geomData = container.AddGeometryData(fo.GetUniqueId());
					if ( null == fineGrep )
						fineGrep = new List<GeometryObject>();
					if ( null == mediumGrep )
						mediumGrep = new List<GeometryObject>();
					if ( null == coarseGrep )
						coarseGrep = new List<GeometryObject>();

					geomData.SetGraphics(fineGrep, mediumGrep, coarseGrep, trf);
				}

				if ( null != ggdh )
				{
					GraphicalDataSerializer gds = new GraphicalDataSerializer();
					var bytes_data = gds.Save(ggdh);
					if (bytes_data != null && bytes_data.Count() > 0)
					{
						SteelElementGeometryHistoryData geomHistoryData = container.AddGeometryHistoryData(fo.GetUniqueId());
						using ( MarshalBufferManager mbf = new MarshalBufferManager ( bytes_data ) )
                        {
							geomHistoryData.SetGeometryGenerationHistory ( mbf.Buffer, mbf.BufferSize );
                        }

					}
				}
			}
		}

		#region IDisposable Support
		private bool disposedValue = false;

        /// <summary>
        /// Always cancels, so a transaction disposed without Commit is rolled back.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                CancelTransaction();

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
		#endregion

	}
}
