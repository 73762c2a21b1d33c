/*
 * Models the oui.json metadata document and the JSON settings used to read it. Every getter
 * replaces a missing or null value with a default (an empty string, a new empty object or list, or
 * readme.md for Docs) and stores any objects it creates, so nested data is never null and edits
 * persist. Two converters read enum strings into OuiStyleKind and OuiUpdateKind by recasing them
 * with OuiEnumCaseHelper, falling back to Palette or Reload when the text doesn't match.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text;
#nullable disable

namespace Autodesk.Revit.WebUI.Oui.OuiMetadata
{
    public class OuiMetadata
    {

        /// <summary>
        /// Converters are tried in list order, so the two specific converters claim their enums
        /// ahead of JsonStringEnumConverter. That converter handles every other enum, accepting
        /// camelCase names or integers. PropertyNameCaseInsensitive lets a "SpecVersion" key fill
        /// SpecVersion.
        /// </summary>
        public static JsonSerializerOptions JsonOptions { get; } = new JsonSerializerOptions
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            PropertyNameCaseInsensitive = true,
            Converters =
            {
                new OuiStyleKindConverter(),
                new OuiUpdateKindConverter(),
                new JsonStringEnumConverter(JsonNamingPolicy.CamelCase, allowIntegerValues: true)
            }
        };

        private string _specVersion;
        private string _version;
        private OuiUpdate _update;
        private OuiApi _exports;
        private OuiApi _requires;
        private string _docs;
        private OuiPreferredStyle _preferredStyle;
        private Dictionary<string, OuiQueryStringParameter> _queryStrings;
        private OuiSupports _supports;
        private List<string> _contents;

        [JsonPropertyName("specVersion")]
        public string SpecVersion
        {
            get => _specVersion ?? string.Empty;
            set => _specVersion = value;
        }

        [JsonPropertyName("version")]
        public string Version
        {
            get => _version ?? string.Empty;
            set => _version = value;
        }

        [JsonPropertyName("update")]
        public OuiUpdate Update
        {
            // A missing update section yields an OuiUpdate whose defaults are 180 minutes and
            // Reload.
            get => _update ?? (_update = new OuiUpdate());
            set => _update = value;
        }

        [JsonPropertyName("exports")]
        public OuiApi Exports
        {
            get => _exports ?? (_exports = new OuiApi());
            set => _exports = value;
        }

        [JsonPropertyName("requires")]
        public OuiApi Requires
        {
            get => _requires ?? (_requires = new OuiApi());
            set => _requires = value;
        }

        [JsonPropertyName("docs")]
        public string Docs
        {
            // The readme.md fallback is returned but not stored, so _docs stays null until set.
            get => _docs ?? "readme.md";
            set => _docs = value;
        }

        [JsonPropertyName("preferredStyle")]
        public OuiPreferredStyle PreferredStyle
        {
            get => _preferredStyle ?? (_preferredStyle = new OuiPreferredStyle());
            set => _preferredStyle = value;
        }

        [JsonPropertyName("queryStrings")]
        public Dictionary<string, OuiQueryStringParameter> QueryStrings
        {
            get => _queryStrings ?? (_queryStrings = new Dictionary<string, OuiQueryStringParameter>());
            set => _queryStrings = value;
        }

        [JsonPropertyName("supports")]
        public OuiSupports Supports
        {
            get => _supports ?? (_supports = new OuiSupports());
            set => _supports = value;
        }

        [JsonPropertyName("contents")]
        public List<string> Contents
        {
            get => _contents ?? (_contents = new List<string>());
            set => _contents = value;
        }
    }

    internal static class OuiEnumCaseHelper
    {
        /// <summary>
        /// Uppercases the first character, keeps later uppercase letters and lowercases everything
        /// else. For example, "hostRestart" becomes "HostRestart" and "palette" becomes "Palette",
        /// which matches the case-sensitive names Enum.TryParse expects. Null or empty input comes
        /// back unchanged.
        /// </summary>
        internal static string JsonToPascalCase(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            var builder = new StringBuilder(value.Length);
            bool capitalizeNext = true;

            foreach (char ch in value)
            {
                if (capitalizeNext)
                {
                    builder.Append(char.ToUpperInvariant(ch));
                    capitalizeNext = false;
                    continue;
                }
                else if (char.IsUpper(ch))
                {
                    builder.Append(ch);
                    continue;
                }
                else
                {
                    builder.Append(char.ToLowerInvariant(ch));
                }
            }

            return builder.ToString();
        }
    }

    public sealed class OuiStyleKindConverter : JsonConverter<OuiStyleKind>
    {
        public override OuiStyleKind Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // Non-string tokens such as numbers, empty strings and unknown names all read as
            // Palette instead of throwing.
            if (reader.TokenType != JsonTokenType.String)
                return OuiStyleKind.Palette;

            var value = reader.GetString();
            if (string.IsNullOrEmpty(value))
                return OuiStyleKind.Palette;

            var normalized = OuiEnumCaseHelper.JsonToPascalCase(value);
            // Enum.TryParse also accepts numeric text, so "1" parses to the value 1.
            return Enum.TryParse(normalized, out OuiStyleKind parsed) ? parsed : OuiStyleKind.Palette;
        }

        /// <summary>
        /// Writes Palette as "palette", which Read maps back to Palette.
        /// </summary>
        public override void Write(Utf8JsonWriter writer, OuiStyleKind value, JsonSerializerOptions options)
        {
            // Keep serialization as camelCase to match JSON schema
            var name = JsonNamingPolicy.CamelCase.ConvertName(value.ToString());
            writer.WriteStringValue(name);
        }
    }

    public sealed class OuiUpdateKindConverter : JsonConverter<OuiUpdateKind>
    {
        public override OuiUpdateKind Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // Non-string tokens, empty strings and unmatched names read as Reload, so an
            // unreadable kind still reloads on the timer rather than switching updates off as None
            // would.
            if (reader.TokenType != JsonTokenType.String)
                return OuiUpdateKind.Reload;

            var value = reader.GetString();
            if (string.IsNullOrEmpty(value))
                return OuiUpdateKind.Reload;

            var normalized = OuiEnumCaseHelper.JsonToPascalCase(value);
            return Enum.TryParse(normalized, out OuiUpdateKind parsed) ? parsed : OuiUpdateKind.Reload;
        }

        /// <summary>
        /// Writes HostRestart as "hostRestart", which Read turns back into the same member.
        /// </summary>
        public override void Write(Utf8JsonWriter writer, OuiUpdateKind value, JsonSerializerOptions options)
        {
            // Keep serialization as camelCase to match JSON schema
            var name = JsonNamingPolicy.CamelCase.ConvertName(value.ToString());
            writer.WriteStringValue(name);
        }
    }
}
