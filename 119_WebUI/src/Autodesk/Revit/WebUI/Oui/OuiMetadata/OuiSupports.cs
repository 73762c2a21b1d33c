/*
 * Theme and locale lists from the metadata's supports section. Each getter creates and stores an
 * empty list when the value is absent or null, so it never returns null and additions persist.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
#pragma warning disable CS8618 // Non-nullable property must contain a non-null value when exiting constructor. Consider declaring as nullable.

namespace Autodesk.Revit.WebUI.Oui.OuiMetadata
{
    public class OuiSupports
    {
        private List<string> _themes;
        private List<string> _locales;

        [JsonPropertyName("themes")]
        public List<string> Themes
        {
            get => _themes ?? (_themes = new List<string>());
            set => _themes = value;
        }

        [JsonPropertyName("locales")]
        public List<string> Locales
        {
            get => _locales ?? (_locales = new List<string>());
            set => _locales = value;
        }
    }
}
