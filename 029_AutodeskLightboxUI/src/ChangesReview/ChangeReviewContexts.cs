/*
 * Keeps two maps from a Revit Document to its ChangesContext: one for the changes page and one for
 * highlighting. All access to the page map goes through lockPageContext.
 * SetModelVersionsPageContext builds a fresh page context from newly selected model versions. It
 * keeps the existing change-type filter only when the data source is unchanged. The Set, Get and
 * Remove methods store, fetch or drop a context directly, and RemoveDocContexts clears both maps
 * for one document.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.IFC;
using Autodesk.LightboxUI;


namespace Autodesk.LightboxUI.ChangesReview
{
    /// <summary>
    /// Holds the state corresponding to each context (page / highlight)
    /// </summary>
    class ChangeReviewContexts
    {
        #region Private members

        /// <summary>
        /// Page contexts per document; every read and write of this map in the class happens inside
        /// lockPageContext.
        /// </summary>
        private Dictionary<Document, ChangesContext> Doc2PageContext { get; } =
            new Dictionary<Document, ChangesContext>();

            
        /// <summary>
        /// Highlight contexts per document, stored apart from the page contexts; only
        /// RemoveDocContexts touches both maps at once.
        /// </summary>
        private Dictionary<Document, ChangesContext> Doc2HighlightContext { get; } =
            new Dictionary<Document, ChangesContext>();

        #endregion

        /// <summary>
        /// Lock object that serializes all access to Doc2PageContext.
        /// </summary>
        object lockPageContext = new object();

        #region Internal methods

        /// <summary>
        /// A null doc does nothing, and a null modelVersions removes the document's page context
        /// instead of building one.
        /// </summary>
        internal void SetModelVersionsPageContext(Document doc, JSModelVersions modelVersions)
        {
            lock (lockPageContext)
            {
                if (null != doc)
                {
                    if (modelVersions == null)
                        Doc2PageContext.Remove(doc);
                    else
                    {
                        // Only the data source and the reference and previous versions are copied
                        // from modelVersions into the new changes object.
                        JSModelChangesBetweenVersions _changesBetweenVersions = new JSModelChangesBetweenVersions()
                        {
                            DataSource = modelVersions.DataSource,
                            ReferenceVersion = modelVersions.ReferenceVersion,
                            PreviousVersion = modelVersions.PreviousVersion
                        };

                        ChangesContext _context = null;
                        // Fallback filter for when there is no earlier context or the data source
                        // changed; a new Filter has Added, Modified and Deleted all false.
                        ChangesContext.Filter _filtersToUse = new ChangesContext.Filter();

                        if (Doc2PageContext.TryGetValue(doc, out _context))
                        {
                            // Example: switching to other versions of the same data source keeps
                            // the user's Added/Modified/Deleted choices, because the same Filter
                            // instance is handed on; switching to another data source resets them.
                            if (null != _context.ChangesBetweenVersions && _context.ChangesBetweenVersions.DataSource == _changesBetweenVersions.DataSource)
                                _filtersToUse = _context.ChangesFilter;
                        }

                        // A new context is always created, so the selected item, selected objects,
                        // ShowPreviousGraphics and highlight data of the earlier context are not
                        // carried over.
                        _context = new ChangesContext()
                        {
                            ChangesBetweenVersions = _changesBetweenVersions,
                            ChangesFilter = _filtersToUse,
                            SelectedModelVersions = modelVersions
                        };
                        Doc2PageContext[doc] = _context;
                    }
                }
            }
        }

        /// <summary>
        /// Get the page context (data)
        /// </summary>
        internal ChangesContext GetPageContext(Document doc)
        {
            // Returns null before locking, since a dictionary lookup with a null key throws.
            if (doc == null)
                return null;

            lock (lockPageContext)
            {
                ChangesContext context = null;
                if (null != Doc2PageContext)
                {
                    Doc2PageContext.TryGetValue(doc, out context);
                }

                return context;
            }
        }

        /// <summary>
        /// Null doc or null context is ignored, so this cannot clear an entry; RemovePageContext
        /// does that.
        /// </summary>
        internal void SetPageContext(Document doc, ChangesContext context)
        {
            if (doc != null && context != null)
            {
                lock (lockPageContext)
                {
                    Doc2PageContext[doc] = context;
                }
            }
        }

        internal void RemovePageContext(Document doc)
        {
            if (doc != null)
            {
                lock (lockPageContext)
                {
                    Doc2PageContext.Remove(doc);
                }
            }
        }

        /// <summary>
        /// Set the highlight context (data)
        /// </summary>
        internal void SetHighlightContext(Document doc, ChangesContext context)
        {
            // Same null rule as SetPageContext: nothing is stored unless both arguments are set.
            if (doc != null && context != null)
            {
                Doc2HighlightContext[doc] = context;
            }
        }

        internal void RemoveHighlightContext(Document doc)
        {
            if (doc != null)
            {
                Doc2HighlightContext.Remove(doc);
            }
        }

        /// <summary>
        /// Get the highlight context (data)
        /// </summary>
        internal ChangesContext GetHighlightContext(Document doc)
        {
            // Stays null when the document has no highlight context.
            ChangesContext context = null;
            if (null != Doc2HighlightContext)
            {
                Doc2HighlightContext.TryGetValue(doc, out context);
            }

            return context;
        }

        /// <summary>
        /// Drops both contexts of one document; the highlight entry is removed before the page lock
        /// is taken.
        /// </summary>
        internal void RemoveDocContexts(Document doc)
        {
            if (doc != null)
            {
                Doc2HighlightContext.Remove(doc);
                lock (lockPageContext)
                {
                    Doc2PageContext.Remove(doc);
                }
            }
        }
        #endregion
    }
}
