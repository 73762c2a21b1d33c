/*
 * Holds the own string and inherited list of one exports or requires section. Getters replace a
 * missing value with an empty string or a stored empty list, so callers need no null checks.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
#pragma warning disable CS8618 // Non-nullable property must contain a non-null value when exiting constructor. Consider declaring as nullable.

namespace Autodesk.Revit.WebUI.Oui.OuiMetadata
{
    public class OuiApi
    {
        private string _own;
        private List<string> _inherited;

        [JsonPropertyName("own")]
        public string Own
        {
            get => _own ?? string.Empty;
            set => _own = value;
        }

        [JsonPropertyName("inherited")]
        public List<string> Inherited
        {
            get => _inherited ?? (_inherited = new List<string>());
            set => _inherited = value;
        }
    }
}
