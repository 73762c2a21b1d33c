/*
 * Immutable event data for a new selection in the changes review: the selected item id, whether it
 * is a leaf, the selected changed objects, and the model versions they belong to.
 */
using System.Collections.Generic;
using Autodesk.LightboxUI.ChangesReview;


namespace Autodesk.LightboxUI.Event
{
    public class SelectedObjectsContextChangedEventArgs
    {
        #region Properties
        public string SelectedItemId { get; }
        public bool IsLeafItem { get; }

        public HashSet<Autodesk.LightboxUI.ChangesReview.JSChangedObject> SelectedObjects { get; }

        public Autodesk.LightboxUI.ChangesReview.JSModelVersions ModelContext { get; } = null;
        #endregion

        #region Public Members
        /// <summary>
        /// The set is stored by reference, so later changes to the caller's set show through
        /// SelectedObjects.
        /// </summary>
        public SelectedObjectsContextChangedEventArgs(string selectedItemId, bool isLeaf,
            HashSet<Autodesk.LightboxUI.ChangesReview.JSChangedObject> selectedObjects,
                Autodesk.LightboxUI.ChangesReview.JSModelVersions modelContext)
        {
            this.SelectedItemId = selectedItemId;
            this.IsLeafItem = isLeaf;
            this.SelectedObjects = selectedObjects;
            this.ModelContext = modelContext;
        }
        #endregion

    }
}
