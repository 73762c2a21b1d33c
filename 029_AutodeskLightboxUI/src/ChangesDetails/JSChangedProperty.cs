/*
 * Holds a single property change in a form that serializes to JSON with fixed names for the
 * details page.
 */
using Autodesk.LightboxUI.ChangesReview;
using Autodesk.LightboxUI.Data;
using Newtonsoft.Json;

namespace Autodesk.LightboxUI.ChangesDetails
{
    public class JSChangedProperty
    {
        /// <summary>
        /// The default instance uses empty strings so the page never receives null fields.
        /// </summary>
        public JSChangedProperty()
        {
            Name = string.Empty;
            OldVal = string.Empty;
            NewVal = string.Empty;
            Category = string.Empty;
        }

        /// <summary>
        /// A null source leaves every field null.
        /// </summary>
        public JSChangedProperty(PropertyChange propChange)
        {
            Name = propChange?.Name;
            OldVal = propChange?.OldVal;
            NewVal = propChange?.NewVal;
            Category = propChange?.Category;
        }

        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "OldVal")]
        public string OldVal { get; set; }

        [JsonProperty(PropertyName = "NewVal")]
        public string NewVal { get; set; }

        [JsonProperty(PropertyName = "Category")]
        public string Category { get; set; }
    }
}
