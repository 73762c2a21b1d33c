/*
 * Holds the review state of one document: the compared version pair, the change-type filter, the
 * current selection, a previous-graphics flag and highlight records grouped by Revit element.
 * SetHighlightedElementsData starts a new highlight map. AddHighlightedElementsData merges into
 * the existing map, and RemoveHighlightedElementsData drops entries per element. IsValid and
 * HasSameModelVersions let callers check a context before use or compare it with a newly selected
 * version pair.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;
using System.Linq;
using static Autodesk.LightboxUI.HighlightHelper;

namespace Autodesk.LightboxUI.ChangesReview
{
    /// <summary>
    /// Holds the state corresponding to each Document
    /// </summary>
    class ChangesContext
    {
        public JSModelChangesBetweenVersions ChangesBetweenVersions;
            
        public JSModelVersions SelectedModelVersions;
            
        public Filter ChangesFilter = new Filter();
            
        public string SelectedItemId = string.Empty;
            
        public HashSet<JSChangedObject> SelectedObjects = new HashSet<JSChangedObject>();
            
        public bool ShowPreviousGraphics;

        /// <summary>
        /// Maps a host element id to every highlight record whose InstanceId is that element; stays
        /// null until data is first set or added.
        /// </summary>
        public Dictionary<ElementId, List<ExternalDataInstanceObjectsHighlightData>> HighlightedRvtElementsData { get; private set; }

        /// <summary>
        /// A null or empty set leaves the current map untouched rather than clearing it; otherwise
        /// the map is replaced and refilled from ediohds.
        /// </summary>
        internal void SetHighlightedElementsData(HashSet<ExternalDataInstanceObjectsHighlightData> ediohds)
        {
            if(null != ediohds && ediohds.Any())
            {
                HighlightedRvtElementsData = new Dictionary<ElementId, List<ExternalDataInstanceObjectsHighlightData>>();
                AddHighlightedElementsData(ediohds);
            }
        }

        internal void AddHighlightedElementsData(HashSet<ExternalDataInstanceObjectsHighlightData> ediohds)
        {
            if(null != ediohds && ediohds.Any())
            {
                if (null == HighlightedRvtElementsData)
                    HighlightedRvtElementsData = new Dictionary<ElementId, List<ExternalDataInstanceObjectsHighlightData>>();
                foreach (ExternalDataInstanceObjectsHighlightData iter in ediohds)
                {
                    List<ExternalDataInstanceObjectsHighlightData> _changedHighlights = null;
                    // Example: two records with the same InstanceId end up as one list of two
                    // entries under that id.
                    if (!HighlightedRvtElementsData.TryGetValue(iter.InstanceId, out _changedHighlights))
                    {
                        _changedHighlights = new List<ExternalDataInstanceObjectsHighlightData>();
                    }


                    _changedHighlights.Add(iter);
                    // Storing back matters only for a newly created list; for an existing one it
                    // writes the same reference again.
                    HighlightedRvtElementsData[iter.InstanceId] = _changedHighlights;
                }
            }
        }

        /// <summary>
        /// Returns true if at least one id had an entry removed; ids without entries are ignored.
        /// </summary>
        internal bool RemoveHighlightedElementsData(HashSet<ElementId> ids)
        {
            bool _ret = false;
            if(null != ids && ids.Any())
            {
                if (null != HighlightedRvtElementsData && HighlightedRvtElementsData.Count > 0)
                {
                    foreach (ElementId _id in ids)
                        _ret |= HighlightedRvtElementsData.Remove(_id);
                }
            }
            return _ret;
        }

        /// <summary>
        /// A context counts as valid when the version pair, a non-empty data source and both
        /// versions are set; selection and filter are not checked.
        /// </summary>
        internal static bool IsValid(ChangesContext context)
        {
            if (context == null)
                return false;

            if (context.ChangesBetweenVersions == null)
                return false;

            if (string.IsNullOrEmpty(context.ChangesBetweenVersions.DataSource))
                return false;

            if (context.ChangesBetweenVersions.ReferenceVersion == null)
                return false;

            if (context.ChangesBetweenVersions.PreviousVersion == null)
                return false;

            return true;
        }

        /// <summary>
        /// Versions are compared by VersionIndex, so distinct version objects with equal indices
        /// count as the same pair.
        /// </summary>
        internal bool HasSameModelVersions(JSModelVersions modelVersions)
        {
            if (ChangesBetweenVersions == null || modelVersions == null)
                return false;

            if (ChangesBetweenVersions.DataSource != modelVersions.DataSource)
                return false;

            if (ChangesBetweenVersions.ReferenceVersion.VersionIndex != modelVersions.ReferenceVersion.VersionIndex)
                return false;

            if (ChangesBetweenVersions.PreviousVersion.VersionIndex != modelVersions.PreviousVersion.VersionIndex)
                return false;

            return true;
        }

        /// <summary>
        /// Which change kinds are shown; all three flags start false.
        /// </summary>
        internal class Filter
        {
            public bool Added;
                
            public bool Modified;
                
            public bool Deleted;
        }
    }
}
