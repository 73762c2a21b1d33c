/*
 * Holds an element's change summary as sent to the details page as JSON: change type, modification
 * kinds, previous and current versions and changed properties.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.LightboxUI.ChangesReview;
using Autodesk.LightboxUI.Data;
using Newtonsoft.Json;

namespace Autodesk.LightboxUI.ChangesDetails
{
    public class JSElementChanges
    {
        /// <summary>
        /// The controller returns this empty form when no change data is available, so the page
        /// receives empty values instead of null.
        /// </summary>
        public JSElementChanges()
        {
            ChangeType = string.Empty;
            ModificationTypes = new List<string>();
            PrevVer = new JSVersion();
            CurVer = new JSVersion();
            ChangedProperties = new List<JSChangedProperty>();
        }

        /// <summary>
        /// A null source leaves every member null. Each property change is converted to
        /// `JSChangedProperty`.
        /// </summary>
        public JSElementChanges(Data.ElementChanges elemChanges)
        {
            ChangeType = elemChanges?.ChangeType;
            ModificationTypes = elemChanges?.ModificationTypes;
            PrevVer = elemChanges?.PrevVer;
            CurVer = elemChanges?.CurVer;
            ChangedProperties = elemChanges?.ChangedProperties?.Select(prop => new JSChangedProperty(prop)).ToList();
        }

        [JsonProperty(PropertyName = "ChangeType")]
        public string ChangeType { get; set; }

        [JsonProperty(PropertyName = "ModificationTypes")]
        public List<string> ModificationTypes { get; set; }

        [JsonProperty(PropertyName = "PrevVer")]
        public JSVersion PrevVer { get; set; }

        [JsonProperty(PropertyName = "CurVer")]
        public JSVersion CurVer { get; set; }

        [JsonProperty(PropertyName = "ChangedProperties")]
        public List<JSChangedProperty> ChangedProperties { get; set; }
    }
}
