/*
 * Tallies the active scenario's models, leaving out the open document's own model, into buckets
 * keyed by authoring engine, representation origin, representation name and version, joined with
 * '|'. TryCollectAdpModelCounts reads the cached scenario and passes its models to
 * CountScenarioModels, which builds each key with ClassifyBucketKey. ClassifyBucketKey picks the
 * first usable representation type ID and splits it with ParseRepresentationTypeId. Every segment
 * goes through SanitizeAdpAttributeSegment, so a missing value reads "unknown" and no segment
 * contains a space or pipe.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.FCC.FormaConnected;

namespace Autodesk.Revit.Addin.FormaOpenIn;

internal static class ScenarioModelCountClassifier
{
    internal const char BucketFieldSeparator = '|';
    private const string UnknownField = "unknown";
    private const string NoRepresentation = "none";

    /// <summary>
    /// Collects counts of the scenario's models other than the current one.
    /// Requires an active Forma scenario; counts come from the cached scenario only.
    /// </summary>
    internal static bool TryCollectAdpModelCounts(
        Document document,
        IFormaConnectedUIProvider uiProvider,
        out Dictionary<string, int> counts)
    {
        counts = new Dictionary<string, int>(StringComparer.Ordinal);

        // Returns false only when there is no active scenario with a file URN; a missing cache
        // still returns true with empty counts.
        ScenarioBasicInfo scenario = uiProvider.GetActiveScenario(document);
        if (scenario == null || string.IsNullOrEmpty(scenario.ScenarioFileUrn))
            return false;

        Scenario cached = uiProvider.TryGetCachedScenario(document);
        if (cached?.Models == null)
            return true; // no cache yet means no sample.

        counts = CountScenarioModels(cached.Models, document.GetCloudModelUrn());
        return true;
    }

    /// <summary>
    /// Null, empty or whitespace-only values become "unknown"; otherwise only spaces and '|' are
    /// replaced with '_', e.g. "My Engine" becomes "My_Engine".
    /// </summary>
    internal static string SanitizeAdpAttributeSegment(string value)
    {
        if (string.IsNullOrWhiteSpace(value))
            return UnknownField;

        // Telemetry separators avoid pipe; underscore avoids ADP 'white space not allowed'.
        return value.Replace(' ', '_').Replace(BucketFieldSeparator, '_');
    }

    internal static string ClassifyBucketKey(ScenarioModel model)
    {
        if (model == null)
            throw new ArgumentNullException(nameof(model));

        string authoringEngine = SanitizeAdpAttributeSegment(model.AuthoringEngine);
        ParseRepresentationTypeId(
            PickPrimaryRepTypeId(model.Representations),
            out string origin,
            out string representation,
            out string version);

        // For example, engine "My Engine" with type ID "abc:mesh-1.2" yields
        // "My_Engine|abc|mesh|1.2".
        return string.Join(BucketFieldSeparator.ToString(CultureInfo.InvariantCulture), new[]
        {
            authoringEngine,
            origin,
            representation,
            version,
        });
    }

    internal static void ParseRepresentationTypeId(
        string typeId,
        out string origin,
        out string representation,
        out string version)
    {
        origin = UnknownField;
        representation = UnknownField;
        version = UnknownField;

        if (string.IsNullOrWhiteSpace(typeId))
            return;

        // The "none" marker that PickPrimaryRepTypeId returns for models without representations
        // fills all three fields with "none".
        if (string.Equals(typeId, NoRepresentation, StringComparison.Ordinal))
        {
            origin = NoRepresentation;
            representation = NoRepresentation;
            version = NoRepresentation;
            return;
        }

        string remainder = typeId.Trim();
        // Text before the first colon is the origin; without a colon the origin stays "unknown".
        int colonIndex = remainder.IndexOf(':');
        if (colonIndex >= 0)
        {
            origin = SanitizeAdpAttributeSegment(remainder.Substring(0, colonIndex));
            remainder = remainder.Substring(colonIndex + 1);
        }

        // Only the part after the last dash can be a version, and only if LooksLikeVersion accepts
        // it: "mesh-1.2" splits into "mesh" and "1.2", while "mesh-v2" stays whole as the
        // representation and the version stays "unknown".
        int dashIndex = remainder.LastIndexOf('-');
        if (dashIndex >= 0 && LooksLikeVersion(remainder.Substring(dashIndex + 1)))
        {
            version = SanitizeAdpAttributeSegment(remainder.Substring(dashIndex + 1));
            remainder = remainder.Substring(0, dashIndex);
        }

        representation = SanitizeAdpAttributeSegment(remainder);
    }

    internal static Dictionary<string, int> CountScenarioModels(
        IEnumerable<ScenarioModel> models,
        string currentRcmFileUrn)
    {
        var counts = new Dictionary<string, int>(StringComparer.Ordinal);
        foreach (ScenarioModel model in models)
        {
            if (model == null)
                continue;

            // Skips the model whose FileUrn matches the open document's URN exactly (ordinal,
            // case-sensitive); with no current URN nothing is skipped.
            if (!string.IsNullOrEmpty(currentRcmFileUrn)
                && string.Equals(model.FileUrn, currentRcmFileUrn, StringComparison.Ordinal))
            {
                continue;
            }

            string bucketKey = ClassifyBucketKey(model);
            // TryGetValue leaves existing at 0 for a new key, so the first model in a bucket
            // stores 1.
            counts.TryGetValue(bucketKey, out int existing);
            counts[bucketKey] = existing + 1;
        }

        return counts;
    }

    /// <summary>
    /// Accepts only digits and dots with at least one digit: "1.2" and "3" pass, while "." and ""
    /// do not.
    /// </summary>
    private static bool LooksLikeVersion(string value)
    {
        if (string.IsNullOrEmpty(value))
            return false;

        bool hasDigit = false;
        foreach (char c in value)
        {
            if (char.IsDigit(c))
            {
                hasDigit = true;
            }
            else if (c != '.')
            {
                return false;
            }
        }

        return hasDigit;
    }

    private static string PickPrimaryRepTypeId(IList<ScenarioRepresentation> representations)
    {
        // An absent or empty list gives "none"; otherwise the first non-blank TypeId wins, and a
        // list with only blank ones gives "unknown", which parses to all-"unknown" fields.
        if (representations == null || representations.Count == 0)
            return NoRepresentation;

        foreach (ScenarioRepresentation rep in representations)
        {
            if (!string.IsNullOrWhiteSpace(rep?.TypeId))
                return rep.TypeId;
        }

        return UnknownField;
    }
}
