/*
 * Plain data holders for change results: the details of one changed element, the full result of
 * comparing two versions of an item, and a single property change. The comparison result groups
 * modification types and property changes in dictionaries keyed by string. None of the types
 * carries logic.
 */
using System.Collections.Generic;
using Autodesk.LightboxUI.ChangesReview;

namespace Autodesk.LightboxUI.Data
{
    /// <summary>
    /// Changes recorded for one element between PrevVer and CurVer, with the modification kinds and
    /// changed properties.
    /// </summary>
    public class ElementChanges
    {
        public string ChangeType { get; set; }

        public List<string> ModificationTypes { get; set; }
            
        public JSVersion PrevVer { get; set; }
            
        public JSVersion CurVer { get; set; }
            
        public List<PropertyChange> ChangedProperties { get; set; }
    }

    class ModelChangesBetweenVersions
    {
        public string DataSource { get; set; }

        public string ProjectId { get; set; }

        public string ItemId { get; set; }

        public JSVersion ReferenceVersion { get; set; }

        public JSVersion PreviousVersion { get; set; }

        public string Error { get; set; }
            
        public JSChanges Changes { get; set; }
            
        public List<JSChangedObjectsHierarchy> ChangedElements { get; set; }
            
        public Dictionary<string, List<string>> ModificationTypes { get; set; }
            
        public Dictionary<string, List<PropertyChange>> ChangedProperties { get; set; }
    }

    /// <summary>
    /// One property difference held as text: its name, old and new values, and its category.
    /// </summary>
    public class PropertyChange
    {
        public string Name { get; set; }

        public string OldVal { get; set; }

        public string NewVal { get; set; }
            
        public string Category { get; set; }
    }
}
