using System;
using Autodesk.Revit.DB;
using ModelContextProtocol;
using Autodesk.MCP.Tools.Models;

namespace Autodesk.MCP.Tools.Tools.Schedule;

internal static class ScheduleToolsHelper
{
    /// <summary>
    /// Finds a schedule field by name (case-insensitive)
    /// </summary>
    /// <param name="schDefinition">The schedule definition</param>
    /// <param name="fieldName">The field name to search for</param>
    /// <returns>The ScheduleField if found, null otherwise</returns>
    public static ScheduleField? FindScheduleField(ScheduleDefinition schDefinition, string fieldName)
    {
        // A blank name returns null, which the callers report as field not found.
        if (string.IsNullOrWhiteSpace(fieldName))
            return null;

        for (int i = 0; i < schDefinition.GetFieldCount(); i++)
        {
            var field = schDefinition.GetField(i);
            // The first field whose name matches ignoring case wins; later fields with the same
            // name can never be reached by name.
            if (field != null && field.GetName().Equals(fieldName, StringComparison.OrdinalIgnoreCase))
                return field;
        }
        return null;
    }

    /// <summary>
    /// Returns true if a sort/group entry has any grouping-related property set
    /// (header, footer, footer title/count, or blank line).
    /// </summary>
    public static bool IsScheduleGrouping(ScheduleSortGroupField sgf)
    {
        // This single rule splits the shared sort/group list between the two tools. An entry with
        // any of these flags set belongs to the grouping tool; one with none set belongs to the
        // sorting tool.
        return sgf.ShowHeader
            || sgf.ShowFooter
            || sgf.ShowFooterTitle
            || sgf.ShowFooterCount
            || sgf.ShowBlankLine;
    }

    /// <summary>
    /// Validates that exactly one removal mode is set (either removeAll or targets, not both and not neither)
    /// and that each target carries exactly one of fieldName or index.
    /// </summary>
    public static void ValidateScheduleRemoveTargets(bool removeAll, ScheduleFieldTarget[]? targets)
    {
        // A null targets array and an empty one are treated the same: neither counts as having
        // targets.
        bool hasTargets = targets is not null && targets.Length > 0;
        if (removeAll && hasTargets)
            throw new McpException("'removeAll' and 'targets' are mutually exclusive.");
        if (!removeAll && !hasTargets)
            throw new McpException("For operation='remove', either set 'removeAll'=true or provide 'targets'.");

        if (targets is not null)
        {
            foreach (var target in targets)
            {
                bool hasFieldName = !string.IsNullOrWhiteSpace(target.FieldName);
                bool hasIndex = target.Index.HasValue;
                // A blank fieldName counts as absent, so a target needs either a non-blank name or
                // an index, but not both.
                if (hasFieldName == hasIndex)
                {
                    throw new McpException("Each target must specify exactly one of 'fieldName' or 'index'.");
                }
            }
        }
    }
}
