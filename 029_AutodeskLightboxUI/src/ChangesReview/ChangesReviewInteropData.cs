/*
 * Defines the JSON shapes exchanged with the changes review web page. Newtonsoft writes each
 * public property under its JsonProperty name, and the internal flags stay out of the JSON because
 * the serializer skips non-public members by default. JSChangesReviewInteropData carries a list of
 * coordination models, each with its versions. A diff between two versions travels as
 * JSModelChangesBetweenVersions, with change counts, id lists and a recursive element tree.
 * JSCoordinationModel, JSVersion and JSChangedObject define value equality, and the model's
 * equality compares its version lists element by element through JSVersion's.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Lightbox.Utils;
using Autodesk.LightboxDB;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.UI.Windows.Menus;
using Autodesk.UI.Windows.WebOnDesktop;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using Autodesk.LightboxUI.ChangesReview;
using Autodesk.LightboxUI.Data;
using Autodesk.LightboxUI.WebUI;
using Newtonsoft.Json;

namespace Autodesk.LightboxUI.ChangesReview
{
    /// <summary>
    /// Serialize to JS Interop
    /// </summary>
    public class JSChangesReviewInteropData
    {
        [JsonProperty("CoordinationModels")]
        public List<JSCoordinationModel> CoordinationModels { get; set; }
    }

    /// <summary>
    /// A coordination model as listed in the panel. Because it implements IEquatable, List.Contains
    /// and other default-comparer lookups use the field-by-field Equals below, which also compares
    /// both internal flags.
    /// </summary>
    public class JSCoordinationModel : IEquatable<JSCoordinationModel>
    {
        [JsonProperty("DataSource")]
        public string DataSource { get; set; }

        [JsonProperty("ProjectId")]
        public string ProjectId { get; set; }

        [JsonProperty("ProjectRegion")]
        public string ProjectRegion { get; set; }

        [JsonProperty("ItemId")]
        public string ItemId { get; set; }

        [JsonProperty("ModelPath")]
        public string ModelPath { get; set; }

        [JsonProperty("ModelViewUrl")]
        public string ModelViewUrl { get; set; }

        [JsonProperty("ModelName")]
        public string ModelName { get; set; }

        /// <summary>
        /// Serialized under the key ViewName, not ModelViewName, so the page reads it by that key.
        /// </summary>
        [JsonProperty("ViewName")]
        public string ModelViewName { get; set; }

        [JsonProperty("Versions")]
        public List<JSVersion> Versions { get; set; }

        [JsonProperty("Error")]
        public string Error { get; set; }

        /// <summary>
        /// Internal, so it is never written to JSON, but it still takes part in Equals.
        /// </summary>
        internal bool TypeLoaded { get; set; } = true;

        /// <summary>
        /// Defaults to true. Equals checks it before any string field, so a cloud model and a
        /// non-cloud model never match.
        /// </summary>
        internal bool IsCloudModel { get; set; } = true;

        /// <summary>
        /// Each string field is compared with string.Equals, which is ordinal and case-sensitive,
        /// and two nulls count as equal. The method returns false at the first field that differs.
        /// </summary>
        public bool Equals(JSCoordinationModel other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // An instance of a derived class never equals a base instance, even when every field
            // matches.
            if (GetType() != other.GetType())
            {
                return false;
            }
            if (IsCloudModel != other.IsCloudModel)
            {
                return false;
            }

            if (DataSource is not null)
            {
                if (!DataSource.Equals(other.DataSource))
                {
                    return false;
                }
            }
            else if (other.DataSource is not null)
            {
                return false;
            }

            if (ProjectId is not null)
            {
                if (!ProjectId.Equals(other.ProjectId))
                {
                    return false;
                }
            }
            else if (other.ProjectId is not null)
            {
                return false;
            }

            if (ProjectRegion is not null)
            {
                if (!ProjectRegion.Equals(other.ProjectRegion))
                {
                    return false;
                }
            }
            else if (other.ProjectRegion is not null)
            {
                return false;
            }

            if (ItemId is not null)
            {
                if (!ItemId.Equals(other.ItemId))
                {
                    return false;
                }
            }
            else if (other.ItemId is not null)
            {
                return false;
            }

            if (ModelPath is not null)
            {
                if (!ModelPath.Equals(other.ModelPath))
                {
                    return false;
                }
            }
            else if (other.ModelPath is not null)
            {
                return false;
            }

            if (ModelViewUrl is not null)
            {
                if (!ModelViewUrl.Equals(other.ModelViewUrl))
                {
                    return false;
                }
            }
            else if (other.ModelViewUrl is not null)
            {
                return false;
            }

            if (ModelName is not null)
            {
                if (!ModelName.Equals(other.ModelName))
                {
                    return false;
                }
            }
            else if (other.ModelName is not null)
            {
                return false;
            }

            if (ModelViewName is not null)
            {
                if (!ModelViewName.Equals(other.ModelViewName))
                {
                    return false;
                }
            }
            else if (other.ModelViewName is not null)
            {
                return false;
            }

            // Versions are stricter than the strings: both lists must be non-null and the same
            // length, then SequenceEqual compares the pairs in order through JSVersion.Equals. Two
            // distinct models whose Versions are both null are unequal, and lists [v1, v2] and
            // [v2, v1] are unequal too.
            if (Versions is not null && other.Versions is not null && Versions.Count == other.Versions.Count)
            {
                if (!Versions.SequenceEqual(other.Versions))
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            if (Error is not null)
            {
                if (!Error.Equals(other.Error))
                {
                    return false;
                }
            }
            else if (other.Error is not null)
            {
                return false;
            }

            // Compared last, although it is not part of the JSON the page sees.
            if (TypeLoaded != other.TypeLoaded)
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// One version entry. Date is kept as text, so equality compares the strings and not the points
    /// in time they name.
    /// </summary>
    public class JSVersion : IEquatable<JSVersion>
    {
        [JsonProperty("VersionIndex")]
        public int VersionIndex { get; set; }

        [JsonProperty("VersionLabel")]
        public string VersionLabel { get; set; }

        [JsonProperty("Date")]
        public string Date { get; set; }

        public bool Equals(JSVersion other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            if (GetType() != other.GetType())
            {
                return false;
            }

            // Index is checked first, so entries with different indexes differ even when label and
            // date match.
            if (!VersionIndex.Equals(other.VersionIndex))
            {
                return false;
            }

            if (VersionLabel is not null)
            {
                if (!VersionLabel.Equals(other.VersionLabel))
                {
                    return false;
                }
            }
            else if (other.VersionLabel is not null)
            {
                return false;
            }

            if (Date is not null)
            {
                if (!Date.Equals(other.Date))
                {
                    return false;
                }
            }
            else if (other.Date is not null)
            {
                return false;
            }

            return true;
        }
    }

    public class JSModelChangesBetweenVersions
    {
        public JSModelChangesBetweenVersions() { }

        /// <summary>
        /// Builds the JSON form of a comparison result by assigning each member as is. The version
        /// objects, the counts object and the element tree are the same instances as in the source;
        /// no deep copy is made.
        /// </summary>
        internal JSModelChangesBetweenVersions(ModelChangesBetweenVersions data)
        {
            DataSource = data.DataSource;
            ProjectId = data.ProjectId;
            ItemId = data.ItemId;
            ReferenceVersion = data.ReferenceVersion;
            PreviousVersion = data.PreviousVersion;
            Error = data.Error;
            Changes = data.Changes;
            ChangedElements = data.ChangedElements;
        }

        [JsonProperty("DataSource")]
        public string DataSource { get; set; }

        [JsonProperty("ProjectId")]
        public string ProjectId { get; set; }

        [JsonProperty("ItemId")]
        public string ItemId { get; set; }

        [JsonProperty("ReferenceVersion")]
        public JSVersion ReferenceVersion { get; set; }

        [JsonProperty("PreviousVersion")]
        public JSVersion PreviousVersion { get; set; }

        [JsonProperty("Error")]
        public string Error { get; set; }

        [JsonProperty("Changes")]
        public JSChanges Changes { get; set; }

        [JsonProperty("ChangedElements")]
        public List<JSChangedObjectsHierarchy> ChangedElements { get; set; }
    }

    /// <summary>
    /// Names a data source and the pair of versions being compared.
    /// </summary>
    public class JSModelVersions
    {
        [JsonProperty("DataSource")]
        public string DataSource { get; set; }

        [JsonProperty("ReferenceVersion")]
        public JSVersion ReferenceVersion { get; set; }

        [JsonProperty("PreviousVersion")]
        public JSVersion PreviousVersion { get; set; }
    }

    /// <summary>
    /// The three counts and the three id lists are separate properties, and nothing here keeps a
    /// count equal to its list's length. The lists start empty, so an object built without setting
    /// them serializes [] rather than null.
    /// </summary>
    public class JSChanges
    {
        [JsonProperty("AddedElements")]
        public int AddedElements { get; set; }

        [JsonProperty("ModifiedElements")]
        public int ModifiedElements { get; set; }

        [JsonProperty("DeletedElements")]
        public int DeletedElements { get; set; }

        [JsonProperty("AddedObjectIds")]
        public List<string> AddedObjectIds { get; set; } = new List<string>();

        [JsonProperty("ModifiedObjectIds")]
        public List<string> ModifiedObjectIds { get; set; } = new List<string>();

        [JsonProperty("DeletedObjectIds")]
        public List<string> DeletedObjectIds { get; set; } = new List<string>();
    }

    /// <summary>
    /// Carries which change kind is current and whether the added, modified and deleted groups are
    /// switched on.
    /// </summary>
    public class JSChangesSummaryVisibilityChange
    {
        [JsonProperty("CurrentChange")]
        public string CurrentChange { get; set; }

        [JsonProperty("AddedOn")]
        public bool AddedOn { get; set; }

        [JsonProperty("ModifiedOn")]
        public bool ModifiedOn { get; set; }

        [JsonProperty("DeletedOn")]
        public bool DeletedOn { get; set; }
    }

    /// <summary>
    /// A node in the changed element tree. Objects holds child nodes of this same type, so the tree
    /// nests as deep as the data does.
    /// </summary>
    public class JSChangedObjectsHierarchy
    {
        [JsonProperty("InternalId")]
        public string InternalId { get; set; }

        [JsonProperty("ExternalId")]
        public string ExternalId { get; set; }

        [JsonProperty("Name")]
        public string Name { get; set; }

        [JsonProperty("ChangeType")]
        public string ChangeType { get; set; }

        [JsonProperty("Objects")]
        public List<JSChangedObjectsHierarchy> Objects { get; set; }
    }

    /// <summary>
    /// This object will contain all the data, when expanding a tree item
    /// </summary>
    public class JSTreeItemData
    {
        [JsonProperty("ItemId")]
        public string ItemId { get; set; }

        [JsonProperty("IsLeaf")]
        public bool IsLeaf { get; set; }

        [JsonProperty("Objects")]
        public List<JSChangedObject> Objects { get; set; }
    }

    /// <summary>
    /// This object represents an element that React will add as item to the changed list
    /// </summary>
    public class JSChangedObject
    {
        [JsonProperty("ExternalId")]
        public string ExternalId { get; set; }

        [JsonProperty("ChangeType")]
        public string ChangeType { get; set; }

        [JsonProperty("Name")]
        public string Name { get; set; }

        /// <summary>
        /// Leaves every field null.
        /// </summary>
        public JSChangedObject()
        {

        }

        /// <summary>
        /// Copies the three fields of another instance. Given null, the new object keeps null
        /// fields and a debug warning is posted instead of an exception being thrown.
        /// </summary>
        internal JSChangedObject(JSChangedObject changedObject)
        {
            if (changedObject is not null)
            {
                ExternalId = changedObject.ExternalId;
                Name = changedObject.Name;
                ChangeType = changedObject.ChangeType;
            }
            else
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("Argument is null", "Alex Sample", "10 Jul 2025");
            }
        }

        public bool Equals(JSChangedObject other)
        {
            if (other is null)
            {
                return false;
            }

            // Value tuples compare item by item with the default string comparer, so nulls match
            // nulls and text matches ordinally.
            return (ExternalId, ChangeType, Name).Equals((other.ExternalId, other.ChangeType, other.Name));
        }

        public override bool Equals(object obj) => Equals(obj as JSChangedObject);
        /// <summary>
        /// Hashes the same three fields that Equals compares, so equal objects hash alike and the
        /// type works as a HashSet item or a dictionary key.
        /// </summary>
        public override int GetHashCode() => (ExternalId, ChangeType, Name).GetHashCode();
    }

    /// <summary>
    /// This object contains the data to send to ADP
    /// </summary>
    public class JSADPWaypoint
    {
        /// <summary>
        /// A waypoint name with its attribute list; each attribute is one name and value string
        /// pair.
        /// </summary>
        [JsonProperty("Waypoint")]
        public string Waypoint { get; set; }

        [JsonProperty("Attributes")]
        public List<JSADPAttribute> Attributes { get; set; }
    }

    /// <summary>
    /// Object for sending Attributes to ADP
    /// </summary>
    public class JSADPAttribute
    {
        [JsonProperty("Name")]
        public string Name { get; set; }

        [JsonProperty("Value")]
        public string Value { get; set; }
    }
}
