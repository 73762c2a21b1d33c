using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.SteelConnectionsDB.Warnings;

namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// Holds the changes from Advance Steel for all models.
    /// </summary>
    class ChangesFromExt
    {
        /// <summary>
        /// Gets or sets the dictionary of changes for all models.
        /// </summary>
        /// <value>The dictionary of changes keyed by original model UniqueId.</value>
        internal Dictionary<String, SteelModelChanges> ModelsChanges
        {
            get { return _modelsChanges; }
            set { _modelsChanges = value; }
        }

        /// <summary>
        /// Gets or sets the changes in warnings for the externally-linked model.
        /// </summary>
        /// <value>The warnings changes.</value>
        internal Dictionary<String, WarningsChanges> WarningsChanges 
        { 
            get { return _modelsWarningsChanges; }
            set { _modelsWarningsChanges = value; } 
        }

        /// <summary>
        /// Gets the changes for the specified Revit model.
        /// </summary>
        /// <param name="strModelId">The original UniqueId of the attached steel model (RvtExtLink).</param>
        /// <returns>The changes of the specified model.</returns>
        internal SteelModelChanges GetChanges(String strModelId)
        {
            SteelModelChanges changes = null;
            _modelsChanges.TryGetValue(strModelId, out changes);

            if (changes == null)
            {
                changes = new SteelModelChanges();
                _modelsChanges.Add(strModelId, changes);
            }

            return changes;
        }

        /// <summary>
        /// Gets the warnings changes for the specified Revit model.
        /// </summary>
        /// <param name="strModelId">The original UniqueId of the attached steel model (RvtExtLink).</param>
        /// <returns>The warnings changes of the specified model.</returns>
        internal WarningsChanges GetWarningsChanges(String strModelId)
        {
            WarningsChanges changes = null;
            _modelsWarningsChanges.TryGetValue(strModelId, out changes);

            return changes;
        }

        /// <summary>
        /// Adds to the external changes an item which was changed, given the unique id and the Revit model id.
        /// </summary>
        /// <param name="strModelId">The original UniqueId of the attached steel model (RvtExtLink).</param>
        /// <param name="strHandle">Its handle decimal string from AS CAD Database object.</param>
        /// <param name="itemUid">The item's unique guid.</param>
        internal void AddChangedItem(Object caller, String strModelId, String strHandle, Guid itemUid)
        {
            // The caller check only reports a fault and does not stop the call, so the change is
            // recorded anyway.
            SCAssert.Assert(caller != null && caller is SteelDwgServices, "You might be trying to call this method illegally and potentially break work-sharing.");

            SteelModelChanges changes = null;
            if (_modelsChanges.TryGetValue(strModelId, out changes) == false)
            {
                changes = new SteelModelChanges();
                _modelsChanges.Add(strModelId, changes);
            }

            changes.AddChangedItem(strHandle, itemUid);
        }

        /// <summary>
        /// Adds to the external changes an item which was added, given the unique id and the Revit model id.
        /// </summary>
        /// <param name="strModelId">The original UniqueId of the attached steel model (RvtExtLink).</param>
        /// <param name="strHandle">Its handle decimal string from AS CAD Database object.</param>
        /// <param name="itemUid">The item's unique guid.</param>
        internal void AddNewItem(Object caller, String strModelId, String strHandle, Guid itemUid)
        {
            SCAssert.Assert(caller != null && caller is SteelDwgServices, "You might be trying to call this method illegally and potentially break work-sharing or something else.");

            SteelModelChanges changes = null;
            if (_modelsChanges.TryGetValue(strModelId, out changes) == false)
            {
                changes = new SteelModelChanges();
                _modelsChanges.Add(strModelId, changes);
            }

            changes.AddNewItem(strHandle, itemUid);
        }

        /// <summary>
        /// Adds a group of new items to the specified steel model from the external model.
        /// </summary>
        /// <param name="strModelId">The original UniqueId of the attached steel model (RvtExtLink).</param>
        /// <param name="items">The items as a dictionary of pairs of Decimal string Id and Item Unique id.</param>
        internal void AddNewItems(Object caller, String strModelId, Dictionary<String, Guid> items)
        {
            SCAssert.Assert(caller != null && caller is SteelDwgServices, "You might be trying to call this method illegally and potentially break work-sharing or something else.");

            SteelModelChanges changes = null;
            if (_modelsChanges.TryGetValue(strModelId, out changes) == false)
            {
                changes = new SteelModelChanges();
                _modelsChanges.Add(strModelId, changes);
            }

            changes.AddNewItems(items);
        }

        /// <summary>
        /// Adds to the external changes an item which was removed, given the unique id and the Revit model id.
        /// </summary>
        /// <param name="strModelId">The original UniqueId of the attached steel model (RvtExtLink).</param>
        /// <param name="strHandle">Its handle decimal string from AS CAD Database object.</param>
        /// <param name="itemUid">The item's unique guid.</param>
        internal void AddErasedItem(Object caller, String strModelId, String strHandle, Guid itemUid)
        {
            SCAssert.Assert(caller != null && caller is SteelDwgServices, "You might be trying to call this method illegally and potentially break work-sharing or something else.");

            SteelModelChanges changes = null;
            if (_modelsChanges.TryGetValue(strModelId, out changes) == false)
            {
                changes = new SteelModelChanges();
                _modelsChanges.Add(strModelId, changes);
            }

            changes.AddErasedItem(strHandle, itemUid);
        }

        /// <summary>
        /// Handles the occurrence of a warning issued by the Revit.
        /// </summary>
        /// <param name="strModelId">The original UniqueId of the attached steel model (RvtExtLink).</param>
        /// <param name="id">The element id causing the warning.</param>
        /// <param name="failure">The failure definition associated with the warning.</param>
        /// <remarks>Currently interested only in warning "Duplicate values were detected for the IfcGUID parameter."</remarks>
        internal void AddWarning(Object caller, String strModelId, ElementId id, FailureDefinitionId failure)
        {
            WarningsChanges changes = null;
            if (_modelsWarningsChanges.TryGetValue(strModelId, out changes) == false)
            {
                changes = new WarningsChanges();
                _modelsWarningsChanges.Add(strModelId, changes);
            }

            changes.AddWarning(id, failure);
        }

        /// <summary>
        /// Clears any warning changes recorded for the model associated with the
        /// specified element in the specified Revit document.
        /// </summary>
        /// <param name="doc">The Revit model.</param>
        /// <param name="id">Element Id of the element which gave rise to the warning and corresponding to the current change.</param>
        /// <remarks>This method is called in the Steel Element Watcher
        /// when an element corresponding to the current warning is deleted.</remarks>
        internal void RemoveWarnings(Object caller, Document doc, ElementId id)
        {
            SteelAttDocument eat = SteelModelManager.Instance.GetAttachments(doc);

            if (eat != null && eat.ExtModelId != null)
            {
                WarningsChanges changes = null;
                // An empty entry is created even when only a removal is asked for, so the removal
                // always has an entry to work on.
                if (_modelsWarningsChanges.TryGetValue(eat.ExtModelId, out changes) == false)
                {
                    changes = new WarningsChanges();
                    _modelsWarningsChanges.Add(eat.ExtModelId, changes);
                }

                changes.RemoveWarnings(doc, id);
            }
        }

        /// <summary>
        /// Moves the changes recorded for a model into its attachment, but only for workshared or
        /// cloud models, and then drops both the changes and the warnings for that id.
        /// </summary>
        internal void IntegrateAndResetChanges(SteelAttDocument eat)
        {
            if (eat == null)
            {
                SCAssert.Assert(false, "The external attachment is null !");
                return;
            }

            if (String.IsNullOrWhiteSpace(eat.ExtModelId))
            {
                SCAssert.Assert(false, "Bad model id");
                return;
            }

            String strId = eat.ExtModelId;
            SteelModelChanges changes = null;
            //get and remove changes for this model id
            if (_modelsChanges.TryGetValue(strId, out changes) == true)
            {
                // For a model that is neither workshared nor in the cloud, the recorded changes
                // are dropped without being kept.
                if (eat.RvtDoc.IsWorkshared == true || eat.RvtDoc.IsModelInCloud == true)
                {
                    if (eat.ModelChanges == null)
                    {
                        eat.ModelChanges = new SteelModelChangesIncrement();
                    }

                    eat.ModelChanges.AddChanges(changes);
                }

                _modelsChanges.Remove(strId);

                // Warnings are removed only when changes also existed for this id; warnings
                // recorded alone stay in place.
                _modelsWarningsChanges.Remove(strId);
            }
        }

        /// <summary>
        /// Clears the changes for the specified Revit document.
        /// </summary>
        /// <remarks>This is done when the document is reloaded and thus all its external links are refreshed.</remarks>
        internal void ClearChanges(Document doc)
        {
            SteelAttDocument eat = SteelModelManager.Instance.GetAttachments(doc);

            if (eat != null && eat.ExtModelId != null)
            {
                _modelsChanges.Remove(eat.ExtModelId);

                _modelsWarningsChanges.Remove(eat.ExtModelId);
            }
        }

        /// <summary>
        /// Clears the warnings changes for the specified Revit document.
        /// </summary>
        internal void ClearWarnings(Document doc)
        {
            SteelAttDocument eat = SteelModelManager.Instance.GetAttachments(doc);

            if (eat != null && eat.ExtModelId != null)
            {
                _modelsWarningsChanges.Remove(eat.ExtModelId);
            }
        }

        /// <summary>
        /// Clears the changes and warnings for the specified Revit document model.
        /// </summary>
        internal void ClearChanges(String strModelId)
        {
            _modelsChanges.Remove(strModelId);

            _modelsWarningsChanges.Remove(strModelId);
        }

        /// <summary>
        /// Determines whether this instance contains any changes made from the external model.
        /// </summary>
        /// <param name="strModelId">The original UniqueId of the attached steel model (RvtExtLink).</param>
        /// <returns> is it, or not</returns>
        internal Boolean AnyChanges(String strModelId)
        {
            // An unknown model id counts as having no changes, and no entry is created for it.
            Boolean bAnyChanges = false;
            SteelModelChanges changes = null;
            if (_modelsChanges.TryGetValue(strModelId, out changes) == true)
                bAnyChanges = changes.AnyChanges();
            return bAnyChanges;
        }

        private Dictionary<String, SteelModelChanges> _modelsChanges = new Dictionary<String, SteelModelChanges>();
        private Dictionary<String, WarningsChanges> _modelsWarningsChanges = new Dictionary<String, WarningsChanges>();
    }
}
