/*
 * Keeps static bookkeeping, per Revit document, of which element ids have temporary
 * selection-color graphic overrides. The class changes no view graphics itself; it only records
 * ids, answers whether any are recorded, and forgets a document's ids as a whole. Callers add ids
 * after applying overrides, query before clearing them, and remove the document's entry once
 * cleared.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Autodesk.Revit.DB;

namespace Autodesk.LightboxDB
{
    class TemporaryElementGraphicsOverrides
    {
        /// <summary>
        /// Keyed by the Document object itself; an entry stays in the dictionary until
        /// RemoveTempGraphicsOverridesWithSelectionColor is called for that document.
        /// </summary>
        static Dictionary<Document, HashSet<ElementId>> s_doc2ElemGraphicsOverridesWithSelectionColor = new Dictionary<Document, HashSet<ElementId>>();

        /// <summary>
        /// Test if current document has any added graphic overrides to its elements for selection
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static bool HasAnyTemporaryGraphicsOverridesWithSelectionColor(Document doc)
        {
            // Returns false for a null document, for a document with no entry, and for one whose
            // entry is empty.
            bool hasTempGraphicsOverrides = false;
            if( null != doc )
            { 
                if( null != s_doc2ElemGraphicsOverridesWithSelectionColor )
                {
                    HashSet<ElementId>? elemIdsGraphicsWithSelColor = null;
                    if (s_doc2ElemGraphicsOverridesWithSelectionColor.TryGetValue(doc, out elemIdsGraphicsWithSelColor))
                    {
                        if (elemIdsGraphicsWithSelColor!.Any())
                        {
                            hasTempGraphicsOverrides = true;
                        }
                    }
                }
            }
            return hasTempGraphicsOverrides;
        }

        public static void AddTempGraphicsOverridesWithSelectionColor(Document doc, HashSet<ElementId> idsTempGraphicsOverrides)
        {
            // A null or empty set returns before any entry is created, so adding nothing never
            // leaves an empty entry behind.
            if (null == doc || null == idsTempGraphicsOverrides || idsTempGraphicsOverrides.Count < 1)
            {
                return;
            }

            if ( null == s_doc2ElemGraphicsOverridesWithSelectionColor )
            {
                s_doc2ElemGraphicsOverridesWithSelectionColor = new Dictionary<Document, HashSet<ElementId>>();
            }

            HashSet<ElementId>? elemIdsGraphicsWithSelColor = null;
            // The first add for a document creates its set; later adds merge into the existing
            // set.
            if (!s_doc2ElemGraphicsOverridesWithSelectionColor.TryGetValue(doc, out elemIdsGraphicsWithSelColor))
            {
                s_doc2ElemGraphicsOverridesWithSelectionColor.Add(doc, new HashSet<ElementId>());
            }

            // The HashSet drops duplicates: adding {1, 2} and then {2, 3} leaves {1, 2, 3}.
            foreach (ElementId elemId in idsTempGraphicsOverrides)
            {
                s_doc2ElemGraphicsOverridesWithSelectionColor[doc].Add(elemId);
            }
        }

        public static void RemoveTempGraphicsOverridesWithSelectionColor(Document doc)
        {
            if (null == doc)
            {
                return;
            }

            if( null != s_doc2ElemGraphicsOverridesWithSelectionColor)
            {
                // Drops every recorded id for the document at once; there is no way to remove
                // single ids.
                s_doc2ElemGraphicsOverridesWithSelectionColor.Remove(doc);
            }
        }
    }
}
