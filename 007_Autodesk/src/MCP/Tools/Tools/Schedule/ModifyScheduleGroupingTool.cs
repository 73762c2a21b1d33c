/*
 * Adds or removes grouping entries in a Revit schedule's shared sort/group list, where an entry
 * counts as a grouping when IsScheduleGrouping finds any header, footer or blank-line flag set.
 * ModifyScheduleGrouping checks the argument combination, stores it in the instance fields and
 * calls ProcessRequest. Execute then reads those fields, loads the schedule and dispatches to
 * ExecuteAdd or ExecuteRemove. Removal first resolves target indexes through
 * ResolveGroupingIndexesToRemove and FindGroupingIndexesByFieldName, then deletes them. Each write
 * path runs in one transaction that is rolled back on any failure, so a request changes either all
 * requested entries or none.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.MCP.Tools.Models;
using Autodesk.MCP.Tools.Properties;
using ModelContextProtocol;
using ModelContextProtocol.Server;

namespace Autodesk.MCP.Tools.Tools.Schedule;

/// <summary>
/// Tool for adding or removing grouping entries on an existing schedule.
/// Grouping shares storage with sorting in Revit; only entries with
/// any of showHeader/showFooter/showFooterTitle/showFooterCount/showBlankLine
/// set to true count as groupings (see <see cref="ScheduleToolsHelper.IsScheduleGrouping"/>).
/// </summary>
[McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
public class ModifyScheduleGroupingTool : ToolBase
{
    /// <summary>
    /// These fields carry the validated arguments from ModifyScheduleGrouping to Execute, so they
    /// must be set before Execute runs; each call overwrites all five.
    /// </summary>
    private long m_scheduleId;
    private ScheduleModificationOperation m_operation;
    /// <summary>
    /// Starts as an empty array, and a null argument is replaced by an empty array as well, so the
    /// Add loop never iterates over null.
    /// </summary>
    private ScheduleGroupInput[] m_groupFields = Array.Empty<ScheduleGroupInput>();
    private bool m_removeAll;
    private ScheduleFieldTarget[] m_targets = Array.Empty<ScheduleFieldTarget>();

    public override string ToolName => "modify_schedule_grouping";

    [McpServerTool(
        Name = "modify_schedule_grouping",
        Title = "Modify Schedule Grouping",
        ReadOnly = false)]
    [Description("Adds or removes grouping entries on an existing schedule. Grouping shares storage with sorting in Revit; only entries with any of showHeader/showFooter/showFooterTitle/showFooterCount/showBlankLine set to true count as groupings and are visible to this tool. " +
                 "When operation='Add': supply 'groupFields' with the groupings to add. " +
                 "When operation='Remove': supply either 'removeAll'=true to remove every grouping (sortings on the same schedule are preserved), or 'targets' to remove specific entries by fieldName or by index. " +
                 "Note 1: When the user refers to a specific grouping — by field name or by order, or when a field has multiple grouping entries — call get_schedule_definition first to look up that entry's index, then pass it via 'targets' to address the grouping unambiguously. " +
                 "Note 2: When operation is 'Remove': before calling this tool, prompt the user for explicit confirmation that they actually want to proceed with the removal, then wait for that confirmation. If you don't get the confirmation, do not call this tool. " +
                 "Example of a simple prompt to call the tool (add): In the door schedule with Id 10021 group the doors by Level and by Thickness, in both groups show the footer with the count. " +
                 "Example of a simple prompt to call the tool (remove, after getting the user's confirmation): Remove all groupings from the schedule with Id 10021.")]
    public Dictionary<string, object> ModifyScheduleGrouping(
        [Description("Id of the schedule to modify grouping on.")]
        long scheduleId,
        [Description("Operation to perform: add new groupings or remove existing ones.")]
        ScheduleModificationOperation operation,
        [Description("Groupings to add. Required when operation='Add'; must be omitted when operation='Remove'.")]
        ScheduleGroupInput[]? groupFields = null,
        [Description("Set to true to remove every grouping from the schedule. Provide this or 'targets' when operation='Remove'; must be omitted when operation='Add'. Mutually exclusive with 'targets'.")]
        bool removeAll = false,
        [Description("Specific groupings to remove, each addressed by fieldName or by index. Provide this or 'removeAll'=true when operation='Remove'; must be omitted when operation='Add'. Mutually exclusive with 'removeAll'.")]
        ScheduleFieldTarget[]? targets = null)
    {
        // Add and Remove take disjoint argument sets; an argument that belongs to the other
        // operation is rejected rather than silently ignored.
        if (operation == ScheduleModificationOperation.Add)
        {
            if (groupFields is null || groupFields.Length == 0)
                throw new McpException("No groupings to add. Provide 'groupFields' for operation='Add'.");
            if (removeAll)
                throw new McpException("'removeAll' must not be set when operation='Add'.");
            if (targets is { Length: > 0 })
                throw new McpException("'targets' must not be set when operation='Add'.");

            foreach (var gf in groupFields)
            {
                // Checked before any transaction opens, so an inconsistent request fails early;
                // for example showFooter=false with showFooterCount=true is rejected with the
                // field name in the message.
                if (!gf.ShowFooter && (gf.ShowFooterTitle || gf.ShowFooterCount))
                {
                    throw new McpException($"Grouping on field '{gf.FieldName}': 'showFooterTitle' and 'showFooterCount' require 'showFooter'=true.");
                }
            }
        }
        else
        {
            if (groupFields is { Length: > 0 })
                throw new McpException("'groupFields' must not be set when operation='Remove'.");
            // Bad removal arguments are rejected here, before Execute touches the document.
            ScheduleToolsHelper.ValidateScheduleRemoveTargets(removeAll, targets);
        }

        m_scheduleId = scheduleId;
        m_operation = operation;
        m_groupFields = groupFields ?? Array.Empty<ScheduleGroupInput>();
        m_removeAll = removeAll;
        m_targets = targets ?? Array.Empty<ScheduleFieldTarget>();

        // Whatever ProcessRequest returns is passed back unchanged as this tool's result.
        return ProcessRequest();
    }

    public override Dictionary<string, object> Execute(UIApplication uiApp)
    {
        var doc = uiApp.ActiveUIDocument.Document;
        // GetElement yields null for an unknown id, and the as-cast yields null for an element
        // that is not a ViewSchedule, so both cases end in the same "invalid" error.
        var schedule = doc.GetElement(new ElementId(m_scheduleId)) as ViewSchedule
            ?? throw new McpException($"The schedule Id {m_scheduleId} is invalid.");

        var scheduleDefinition = schedule.Definition;

        // Only Add is matched explicitly; every other operation value is treated as Remove.
        switch (m_operation)
        {
            case ScheduleModificationOperation.Add:
                return ExecuteAdd(uiApp, doc, scheduleDefinition);

            default:
                return ExecuteRemove(uiApp, doc, scheduleDefinition);
        }
    }

    private Dictionary<string, object> ExecuteAdd(UIApplication uiApp, Document doc, ScheduleDefinition scheduleDefinition)
    {
        // A single transaction covers every entry, so a missing field on the third grouping also
        // undoes the first two.
        using (var tran = new Transaction(doc, Properties.Resources.Transaction_AddScheduleGrouping))
        {
            tran.Start();
            try
            {
                int addedCount = 0;
                foreach (var groupField in m_groupFields)
                {
                    // Names match case-insensitively against the schedule's fields; a blank name
                    // returns null and so takes the not-found path.
                    var field = ScheduleToolsHelper.FindScheduleField(scheduleDefinition, groupField.FieldName);
                    if (field is null)
                    {
                        throw new McpException($"Schedule field '{groupField.FieldName}' not found.");
                    }

                    // The direction goes to the constructor and the header, footer and blank-line
                    // flags are copied as given; if every flag in the input is false, the new
                    // entry counts as a sorting and this tool's Remove path will not see it.
                    var sortGroupField = new ScheduleSortGroupField(field.FieldId, groupField.Direction)
                    {
                        ShowHeader = groupField.ShowHeader,
                        ShowFooter = groupField.ShowFooter,
                        ShowBlankLine = groupField.ShowBlankLine
                    };
                    // Revit requires ShowFooterTitle/ShowFooterCount to stay false when ShowFooter is false.
                    if (groupField.ShowFooter)
                    {
                        sortGroupField.ShowFooterTitle = groupField.ShowFooterTitle;
                        sortGroupField.ShowFooterCount = groupField.ShowFooterCount;
                    }

                    scheduleDefinition.AddSortGroupField(sortGroupField);
                    addedCount++;
                    uiApp.Application.WriteJournalComment($"Added grouping on field '{groupField.FieldName}' (Header: {groupField.ShowHeader}, Footer: {groupField.ShowFooter})", false);
                }

                tran.Commit();
                uiApp.Application.WriteJournalComment($"Added {addedCount} grouping field(s) to schedule Id {m_scheduleId}", false);
            }
            catch (Exception ex)
            {
                // The rollback undoes every AddSortGroupField call made so far in this request,
                // and the original message, such as the not-found text from the loop, is carried
                // into the new McpException.
                tran.RollBack();
                throw new McpException($"Failed to add schedule grouping: {ex.Message}");
            }
        }

        // The input length equals addedCount here, because any entry that fails throws before this
        // point.
        return new Dictionary<string, object>
        {
            { "outcome", $"Added {m_groupFields.Length} grouping(s) to schedule with Id {m_scheduleId}." }
        };
    }

    private Dictionary<string, object> ExecuteRemove(UIApplication uiApp, Document doc, ScheduleDefinition scheduleDefinition)
    {
        // Resolved before the transaction starts, so an out-of-range index or an ambiguous field
        // name fails without opening a transaction.
        var indexesToRemove = ResolveGroupingIndexesToRemove(scheduleDefinition);

        using (var tran = new Transaction(doc, Properties.Resources.Transaction_RemoveScheduleGrouping))
        {
            tran.Start();
            try
            {
                // Removing in descending order keeps the remaining indexes valid across iterations.
                foreach (int index in indexesToRemove)
                {
                    // For example, targets resolving to indexes 1 and 3 arrive as [3, 1]. Entry 3
                    // goes first, so index 1 still points at the same grouping.
                    scheduleDefinition.RemoveSortGroupField(index);
                    uiApp.Application.WriteJournalComment($"Removed grouping at index {index}", false);
                }

                tran.Commit();
                // If removeAll finds no groupings, the list is empty, nothing is removed, the
                // transaction still commits and the outcome reports 0.
                uiApp.Application.WriteJournalComment($"Removed {indexesToRemove.Count} grouping(s) from schedule Id {m_scheduleId}", false);
            }
            catch (Exception ex)
            {
                tran.RollBack();
                throw new McpException($"Failed to remove schedule grouping: {ex.Message}");
            }
        }

        return new Dictionary<string, object>
        {
            { "outcome", $"Removed {indexesToRemove.Count} grouping(s) from schedule with Id {m_scheduleId}." }
        };
    }

    /// <summary>
    /// Resolves the set of schedule sort/group indexes that should be removed for the
    /// Remove operation, restricted to grouping entries. Indexes are returned in
    /// descending order so removal can proceed from highest to lowest without
    /// invalidating the remaining indexes.
    /// </summary>
    private List<int> ResolveGroupingIndexesToRemove(ScheduleDefinition scheduleDefinition)
    {
        // The count covers sortings and groupings alike, because index targets address positions
        // in the shared list rather than in a grouping-only list.
        int count = scheduleDefinition.GetSortGroupFieldCount();

        if (m_removeAll)
        {
            var all = new List<int>();
            // Scanning from the end yields indexes already in descending order, so no sort is
            // needed; pure sortings are skipped and survive.
            for (int i = count - 1; i >= 0; i--)
            {
                var sgf = scheduleDefinition.GetSortGroupField(i);
                if (ScheduleToolsHelper.IsScheduleGrouping(sgf))
                {
                    all.Add(i);
                }
            }
            return all;
        }

        // The reversed comparer keeps the set in descending order, and the set drops duplicates,
        // so a grouping named twice, or once by index and once by field name, is removed only
        // once.
        var resolved = new SortedSet<int>(Comparer<int>.Create((a, b) => b.CompareTo(a)));
        foreach (var target in m_targets)
        {
            if (target.Index is int rawIndex)
            {
                // With 4 entries the valid indexes are 0 to 3; both 4 and -1 throw.
                if (rawIndex < 0 || rawIndex >= count)
                {
                    throw new McpException($"Sort/group index {rawIndex} is out of range. Schedule has {count} sort/group entr(ies).");
                }
                var sgf = scheduleDefinition.GetSortGroupField(rawIndex);
                // A sorting at a valid index is refused instead of skipped, and the message points
                // the caller to the sorting tool.
                if (!ScheduleToolsHelper.IsScheduleGrouping(sgf))
                {
                    throw new McpException($"Entry at index {rawIndex} is a sorting, not a grouping. Use modify_schedule_sorting to remove it.");
                }
                resolved.Add(rawIndex);
                continue;
            }

            // FieldName path. Validity ensures exactly one of FieldName/Index is set — no null check needed here.
            var groupingIndexes = FindGroupingIndexesByFieldName(scheduleDefinition, target.FieldName);
            if (groupingIndexes.Count == 0)
            {
                throw new McpException($"No grouping found for field '{target.FieldName}'.");
            }
            if (groupingIndexes.Count > 1)
            {
                // For example, two groupings on Level at indexes 0 and 2 put "[0, 2]" in the
                // message, and the caller must resend the target using index.
                throw new McpException($"Multiple groupings found for field '{target.FieldName}' at indexes [{string.Join(", ", groupingIndexes)}]. Pass 'index' to disambiguate.");
            }
            resolved.Add(groupingIndexes[0]);
        }

        // ToList keeps the set's descending order, which ExecuteRemove relies on.
        return resolved.ToList();
    }

    private static List<int> FindGroupingIndexesByFieldName(ScheduleDefinition scheduleDefinition, string fieldName)
    {
        var result = new List<int>();
        int count = scheduleDefinition.GetSortGroupFieldCount();
        // Scans upward, so the returned indexes are ascending; only grouping entries are compared
        // by name.
        for (int i = 0; i < count; i++)
        {
            var sgf = scheduleDefinition.GetSortGroupField(i);
            if (!ScheduleToolsHelper.IsScheduleGrouping(sgf))
            {
                continue;
            }
            var field = scheduleDefinition.GetField(sgf.FieldId);
            // A null field is skipped, and names compare case-insensitively, in the same way as
            // FindScheduleField.
            if (field != null && string.Equals(field.GetName(), fieldName, StringComparison.OrdinalIgnoreCase))
            {
                result.Add(i);
            }
        }
        return result;
    }
}
