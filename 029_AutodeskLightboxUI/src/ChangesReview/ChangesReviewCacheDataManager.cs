/*
 * Keeps one change-review cache per document, plus the document currently in view, which the
 * interop layer reads through the controller. Full loads replace a document's cache through
 * SetDocData, while incremental changes merge through UpdateDocData. RemoveDoc drops a document's
 * cache and clears the current pointer when it matches the removed document.
 */
using Autodesk.LightboxUI.Data;
using System.Collections.Generic;

namespace Autodesk.LightboxUI.ChangesReview
{
    public class ChangesReviewCacheDataManager
    {
        /// <summary>
        /// Keyed by Document objects; entries are created only by SetDocData and UpdateDocData.
        /// </summary>
        private Dictionary<Autodesk.Revit.DB.Document, ChangesReviewDataCache> _doc2DataCache = new Dictionary<Autodesk.Revit.DB.Document, ChangesReviewDataCache>();

        /// <summary>
        /// Guards reads and writes made through the CurrentDoc property.
        /// </summary>
        private object lockCurrentDocData = new object();
        private Autodesk.Revit.DB.Document _currentDoc;
        public Autodesk.Revit.DB.Document CurrentDoc
        {
            get
            {
                lock (lockCurrentDocData)
                {
                    return _currentDoc;
                }
            }
            set
            {
                lock (lockCurrentDocData)
                {
                    _currentDoc = value;
                }
            }
        }

        /// <summary>
        /// Returns null when no document is current or that document has no cache yet.
        /// </summary>
        public ChangesReviewDataCache GetCurrentDocData()
        {
            ChangesReviewDataCache retCache = null;
            if (_currentDoc != null && _doc2DataCache != null)
            {
                _doc2DataCache.TryGetValue(_currentDoc, out retCache);
            }

            return retCache;
        }

        public ChangesReviewDataCache GetDocData(Autodesk.Revit.DB.Document doc)
        {
            ChangesReviewDataCache retCache = null;
            if (doc != null && _doc2DataCache != null)
            {
                _doc2DataCache.TryGetValue(doc, out retCache);
            }

            return retCache;
        }

        /// <summary>
        /// Discards any existing cache for the document and builds a fresh one from data.
        /// </summary>
        public void SetDocData(Autodesk.Revit.DB.Document doc, Dictionary<Autodesk.Revit.DB.ElementId, JSCoordinationModel> data)
        {
            ChangesReviewDataCache retCache = new ChangesReviewDataCache(doc);
            retCache.SetCoordinationaModelsData(data);
            _doc2DataCache[doc] = retCache;
        }

        /// <summary>
        /// Creates a cache on first use, then applies additions before deletions. Both results are
        /// combined with bitwise OR, so the caller learns whether either step changed anything. A
        /// null doc returns None and touches nothing.
        /// </summary>
        public ChangesReviewDataCache.CMChangesReviewCacheUpdateResult UpdateDocData(
            Autodesk.Revit.DB.Document doc,
            Dictionary<Autodesk.Revit.DB.ElementId, JSCoordinationModel> addedOrUpdated,
            HashSet<Autodesk.Revit.DB.ElementId> deletedIds
            )
        {
            ChangesReviewDataCache.CMChangesReviewCacheUpdateResult cacheUpdateType = ChangesReviewDataCache.CMChangesReviewCacheUpdateResult.None;
            if (doc != null)
            {
                ChangesReviewDataCache docCache = null;
                if (!_doc2DataCache.TryGetValue(doc, out docCache))
                {
                    docCache = new ChangesReviewDataCache(doc);
                }
                cacheUpdateType |= docCache.AddOrUpdateData(addedOrUpdated);
                cacheUpdateType |= docCache.DeleteData(deletedIds);

                _doc2DataCache[doc] = docCache;
            }
            return cacheUpdateType;
        }

        /// <summary>
        /// Changes for a document without a cache are dropped; no cache is created for them.
        /// </summary>
        internal void UpdateDocChangesData(Autodesk.Revit.DB.Document doc, Data.ModelChangesBetweenVersions changes)
        {
            if (doc != null && _doc2DataCache.TryGetValue(doc, out var docCache))
            {
                docCache.UpdateChangesBetweenVersionsData(changes);
            }
        }
        
        /// <summary>
        /// After removing the cache, the pointer is cleared if it referred to this document, so
        /// GetCurrentDocData then returns null.
        /// </summary>
        public void RemoveDoc(Autodesk.Revit.DB.Document document)
        {
            if (document != null)
            {
                _doc2DataCache.Remove(document);

                if (CurrentDoc != null && CurrentDoc.Equals(document))
                {
                    CurrentDoc = null;
                }
            }
        }
    }
}
