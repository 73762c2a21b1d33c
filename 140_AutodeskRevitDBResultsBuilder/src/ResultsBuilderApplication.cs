using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ResultsBuilder
{
	/// <summary>
	/// This is an internal wrapper to return from a call to the IExternalEventHandler.
	/// </summary>
	class UpdaterExternalEventHandler : Autodesk.Revit.UI.IExternalEventHandler
	{
		public void Execute(Autodesk.Revit.UI.UIApplication api) {
			// Set up Revit Document updater for managing any computing of results.
			ResultsBuilderApplication.RegisterResultsBuilderUpdater();

			return;
		}

		public string GetName() {
			return "ResultBuilderUpdaterExternalEventHandler";
		}

		public string GetDescription() {
			return "ResultsBuilder external event for updater.";
		}
	}

	public class ResultsBuilderDocumentHelper
	{
		/// <summary>
		/// This method is only used as part of the helper class when 
		/// running UI Unit Tests for ResultsDocumentEx and related classe.
		/// 
		/// One must not call this method in production code as it short-cuts other necessary steps
		/// to register a document for purposes of nexting the document ID and the addition of an
		/// updater to the system to recompute results when Document Changed occurs in TransactionGroup 
		/// modifications as well as Transaction modifications and a few other states or events.
		/// </summary>
		public static void OnOpenedFinalize(Autodesk.Revit.DB.Events.DocumentOpenedEventArgs e)
		{
			// Bail out now if we don't have a Document
			if (e.Document == null)
				return;

			// May have to add the Revit Document Updater for all results.  It is not sufficient to also
			// hook the document's DocumentChanged event because users could manipulate the Document
			// of an Analysis result if they knew its Id without even having opened an InstanceScope.
			// If we hit DocumentChanged, we have to re-register the DataStorage as dependent on this specific
			// document element that we know has the ExtensibleStorage Schema.  The factory method in
			// Revit for just looking at all DataStorage elements instead of a document element is
			// by design pretty much useless because it doesn't provide the additional information
			// regarding the DataStorage elements or the specific document so you can still only hook
			// documents where at least some DataStorage elements have been created.
			if (e.Document.IsFamilyDocument)
				return;

			// Don't do the check unless this document is an actual document
			if (e.Document.Application != null)
			{
				// NOTE: You *have to register the updater before looking for any DataStorage or Elements in this document because it turns out
				// that if this is an asynchronous open, there's no DataStorage or Elements yet!  Don't ask me why!!! so we
				// have to instead register for UIControlledApplication.ViewActivated - see the add-in file, but really it's
				// pretty even better to always register every time.
				Autodesk.Revit.DB.ExtensibleStorage.Schema schema = Autodesk.Revit.DB.ExtensibleStorage.Schema.Lookup(new System.Guid(ResultsAccess.ESDataStorageSchemaGUID));
				// Schema.Lookup returns null when the results schema was never built this session,
				// in which case no document can hold results yet and the updater is left
				// unregistered.
				if (null != schema)
				{
					Autodesk.Revit.DB.ExtensibleStorage.ExtensibleStorageFilter filter = new Autodesk.Revit.DB.ExtensibleStorage.ExtensibleStorageFilter(schema.GUID);
					FilteredElementCollector collector = new FilteredElementCollector(e.Document);
					if (collector.WherePasses(filter).ToElementIds().Count > 0)
						ResultsBuilderApplication.RegisterResultsBuilderUpdater();
				}
			}

			// Remember the document's Guid until the document is closed - used as fence.
			// Check first whether we've already recorded this CreationGUID for caching 
			// purposes.  Get notified when a document is removed from the cache later
			// so we can UnRegister the handler in Application instance when there are no
			// more documents in the cache.
			if (resultsEnableDocs.Count == 0)
			{
				// This is the first document with results, so turn on the handler for DocumentChanged
				app.DocumentChanged += application_DocumentChanged;
			}

			// Now add this document to the ones monitored.
			resultsEnableDocs.Add(e.Document.CreationGUID);
		}

		/// <summary>
		/// Set elsewhere; it must be non-null before OnOpenedFinalize runs, or adding the
		/// DocumentChanged handler will throw.
		/// </summary>
		internal static Autodesk.Revit.ApplicationServices.ControlledApplication app = null;
		// Keep track of documents that have results and whose DocumentChanged event we catch so we can set
		// document's results to Unknown stats and ultimately trigger a recomputing what the results
		// would have been - some of which (e.g. Displacements) will have changed because the model
		// changed.
		internal static List<Guid> resultsEnableDocs = new List<Guid>();

		/// <summary>
		/// Application-wide handler; it fires for every document, so documents not in
		/// resultsEnableDocs are filtered out first.
		/// </summary>
		internal static void application_DocumentChanged(object sender, Autodesk.Revit.DB.Events.DocumentChangedEventArgs e)
		{
			Autodesk.Revit.DB.Document doc = e.GetDocument();

			if (doc == null || !resultsEnableDocs.Contains(doc.CreationGUID))
				return;

			// Rolled back modifications.
			if (e.Operation == Autodesk.Revit.DB.Events.UndoOperation.TransactionRolledBack ||
				e.Operation == Autodesk.Revit.DB.Events.UndoOperation.TransactionGroupRolledBack)
			{
				// After a rollback the model may no longer match the stored results, so their
				// status is reset to Unknown to force a recompute.
				ResultsAccess.SetDescriptorsUnknownStatus(doc);
			}

			// For all other conditions from a Model Change Event, we don't need to do anything as the
			// actual change(s) are detected by the Updater, or the Document state knows about the change
			// but user explicitly doesn't want any change processing done -- i.e. Read-Only mode.
		}
	}
}
