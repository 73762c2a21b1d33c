/*
 * Flattens a JSON document into a dictionary of colon-joined keys in configuration-path form. The
 * parser walks objects and arrays recursively, pushes each element's full path on a stack on the
 * way down, and stores every scalar as an invariant-culture string under the path on top. Empty
 * objects and arrays below the root become null entries. A repeated key, including one that
 * differs only in case, raises FormatException. The dictionary and stack are instance state, so
 * one instance handles one parse at a time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;

using Autodesk.Extensions;
using Autodesk.Extensions.Json.Serialization;

using Microsoft.Extensions.Configuration;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

#pragma warning disable CA1822

namespace Autodesk.Revit.Addin.Support;

public sealed class SimplisticJsonConfigurationParser : ISimplisticJsonConfigurationParser
{
    private readonly IJsonSerializationSettingsProvider _jsonSettingsProvider;
    /// <summary>
    /// OrdinalIgnoreCase makes "Name" and "name" the same key, which the duplicate check then
    /// rejects.
    /// </summary>
    private readonly Dictionary<string, string> _data = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// The top always holds the full path of the element being visited; the root object has no
    /// entry.
    /// </summary>
    private readonly Stack<string> _paths = new();

    public SimplisticJsonConfigurationParser(IJsonSerializationSettingsProvider jsonSettingsProvider)
    {
        Check.IsNotNull(jsonSettingsProvider);
        _jsonSettingsProvider = jsonSettingsProvider;
    }

    public IDictionary<string, string> ParseJson(Stream stream)
    {
        // Each call clears and returns this same dictionary, so a caller holding an earlier result
        // sees it replaced by the next parse.
        _data.Clear();

        var jsonSettings = _jsonSettingsProvider.CreateSerializerSettings();
        // With date parsing off, date-like strings stay strings and keep their text instead of
        // being reformatted.
        jsonSettings.DateParseHandling = DateParseHandling.None;
        JsonSerializer serialzer = JsonSerializer.Create(jsonSettings);

        using (var reader = new StreamReader(stream))
        {
            using (var jsonReader = new JsonTextReader(reader))
            {
                // A JSON null document deserializes to null, and the returned dictionary is then
                // empty.
                JObject jsonConfig = serialzer.Deserialize<JObject>(jsonReader);
                if (jsonConfig is not null)
                {
                    VisitObject(jsonConfig);
                }

                return _data;
            }
        }
    }

    private void VisitObject(JObject obj)
    {
        bool isEmpty = true;
        foreach (var property in obj.Properties().Where(x => x is not null))
        {
            isEmpty = false;
            // Pushes the parent path plus the property name, e.g. "Logging" then "Level" gives
            // "Logging:Level".
            EnterContext(property.Name);
            VisitToken(property.Value);
            ExitContext();
        }

        SetNullIfElementIsEmpty(isEmpty);
    }

    private void VisitArray(JArray array)
    {
        bool isEmpty = true;
        IEnumerable<JToken> children = array.Children();
        for (var index = 0; index < children.Count(); index++)
        {
            isEmpty = false;
            JToken value = children.ElementAt(index);
            // Array items use their index as the key segment: {"a":[5,6]} yields "a:0" = "5" and
            // "a:1" = "6".
            EnterContext(index.ToString(CultureInfo.InvariantCulture));
            VisitToken(value);
            ExitContext();
        }

        SetNullIfElementIsEmpty(isEmpty);
    }

    private void VisitToken(JToken token)
    {
        switch (token.Type)
        {
            case JTokenType.Object:
                VisitObject((JObject)token);
                break;

            case JTokenType.Array:
                VisitArray((JArray)token);
                break;

            case JTokenType.Integer:
            case JTokenType.Float:
            case JTokenType.String:
            case JTokenType.Boolean:
            case JTokenType.Null:
            case JTokenType.Date:
            case JTokenType.Guid:
            case JTokenType.Uri:
            case JTokenType.TimeSpan:
                // Scalars are only reached inside an object or array, so a path is on the stack
                // here.
                string key = _paths.Peek();
                if (_data.ContainsKey(key))
                {
                    throw new FormatException("Duplicate key found: " + key);
                }

                _data[key] = ((JValue)token).ToString(CultureInfo.InvariantCulture);
                break;

            default:
#pragma warning disable CA2201 // Exception type System.FormatException is not sufficiently specific
                // Types outside the list above, such as raw or byte tokens, stop the parse.
                throw new FormatException($"Unsupported JSON type in configuration: {token.Type}");
#pragma warning restore CA2201
        }
    }

    private void SetNullIfElementIsEmpty(bool isEmpty)
    {
        // The count check skips the root, so an empty document {} gives an empty dictionary rather
        // than a null entry.
        if (isEmpty && _paths.Count > 0)
        {
            // The indexer is used, so this null entry is not checked for duplicates.
            _data[_paths.Peek()] = null;
        }
    }

    /// <summary>
    /// ConfigurationPath.KeyDelimiter is ":", so a top of "a:b" plus context "c" pushes "a:b:c".
    /// </summary>
    private void EnterContext(string context) =>
        _paths.Push(_paths.Count > 0 ?
            _paths.Peek() + ConfigurationPath.KeyDelimiter + context :
            context);

    private void ExitContext() => _paths.Pop();
}
