/*
 * Adds or removes pure sorting entries, those with no header, footer or blank-line flag, in a
 * Revit schedule's shared sort/group list, leaving groupings untouched. ModifyScheduleSorting
 * checks which arguments suit the chosen operation, stores them in the instance fields and calls
 * ProcessRequest. Execute reads those fields, loads the schedule and runs ExecuteAdd or
 * ExecuteRemove. ExecuteAdd inserts the entries in ascending SortOrder. ExecuteRemove resolves
 * indexes through ResolveSortingIndexesToRemove and FindSortingIndexesByFieldName before opening
 * its transaction, and each transaction is rolled back on any failure.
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
/// Tool for adding or removing sorting entries on an existing schedule.
/// Sorting shares storage with grouping in Revit; only entries with none of
/// showHeader/showFooter/showFooterTitle/showFooterCount/showBlankLine set to
/// true count as pure sortings (see <see cref="ScheduleToolsHelper.IsScheduleGrouping"/>).
/// </summary>
[McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
public class ModifyScheduleSortingTool : ToolBase
{
    /// <summary>
    /// The validated arguments reach Execute only through these fields, so they must be assigned
    /// before Execute runs; every call replaces all five.
    /// </summary>
    private long m_scheduleId;
    private ScheduleModificationOperation m_operation;
    /// <summary>
    /// Kept non-null: it starts empty and a null argument becomes an empty array.
    /// </summary>
    private ScheduleSortInput[] m_sortFields = Array.Empty<ScheduleSortInput>();
    private bool m_removeAll;
    private ScheduleFieldTarget[] m_targets = Array.Empty<ScheduleFieldTarget>();

    public override string ToolName => "modify_schedule_sorting";

    [McpServerTool(
        Name = "modify_schedule_sorting",
        Title = "Modify Schedule Sorting",
        ReadOnly = false)]
    [Description("Adds or removes sorting entries on an existing schedule. Sorting shares storage with grouping in Revit; only entries with no header/footer/blank-line flags set count as pure sortings and are visible to this tool. " +
                 "When operation='Add': supply 'sortFields' with the sortings to add. " +
                 "When operation='Remove': supply either 'removeAll'=true to remove every sorting (groupings on the same schedule are preserved), or 'targets' to remove specific entries by fieldName or by index. " +
                 "Note 1: When the user refers to a specific sorting — by field name or by order, or when a field has multiple sort entries — call get_schedule_definition first to look up that entry's index, then pass it via 'targets' to address the sorting unambiguously. " +
                 "Note 2: When operation is 'Remove': before calling this tool, prompt the user for explicit confirmation that they actually want to proceed with the removal, then wait for that confirmation. If you don't get the confirmation, do not call this tool. " +
                 "Example of a simple prompt to call the tool (add): Sort the doors in the door schedule with Id 10021 descending by Height and then by Width. " +
                 "Example of a simple prompt to call the tool (remove, after getting the user's confirmation): Remove all sorting from the schedule with Id 10021.")]
    public Dictionary<string, object> ModifyScheduleSorting(
        [Description("Id of the schedule to modify sorting on.")]
        long scheduleId,
        [Description("Operation to perform: add new sortings or remove existing ones.")]
        ScheduleModificationOperation operation,
        [Description("Sortings to add. Required when operation='Add'; must be omitted when operation='Remove'.")]
        ScheduleSortInput[]? sortFields = null,
        [Description("Set to true to remove every sorting from the schedule. Provide this or 'targets' when operation='Remove'; must be omitted when operation='Add'. Mutually exclusive with 'targets'.")]
        bool removeAll = false,
        [Description("Specific sortings to remove, each addressed by fieldName or by index. Provide this or 'removeAll'=true when operation='Remove'; must be omitted when operation='Add'. Mutually exclusive with 'removeAll'.")]
        ScheduleFieldTarget[]? targets = null)
    {
        // Arguments meant for the other operation are rejected instead of ignored.
        if (operation == ScheduleModificationOperation.Add)
        {
            if (sortFields is null || sortFields.Length == 0)
                throw new McpException("No sortings to add. Provide 'sortFields' for operation='Add'.");
            if (removeAll)
                throw new McpException("'removeAll' must not be set when operation='Add'.");
            if (targets is { Length: > 0 })
                throw new McpException("'targets' must not be set when operation='Add'.");
        }
        else
        {
            if (sortFields is { Length: > 0 })
                throw new McpException("'sortFields' must not be set when operation='Remove'.");
            // Removal arguments are checked before Execute runs, so malformed targets never reach
            // the document.
            ScheduleToolsHelper.ValidateScheduleRemoveTargets(removeAll, targets);
        }

        m_scheduleId = scheduleId;
        m_operation = operation;
        m_sortFields = sortFields ?? Array.Empty<ScheduleSortInput>();
        m_removeAll = removeAll;
        m_targets = targets ?? Array.Empty<ScheduleFieldTarget>();

        // The tool returns ProcessRequest's result unchanged.
        return ProcessRequest();
    }

    public override Dictionary<string, object> Execute(UIApplication uiApp)
    {
        var doc = uiApp.ActiveUIDocument.Document;
        // An unknown id and an element that is not a ViewSchedule both give null here and raise
        // the same error.
        var schedule = doc.GetElement(new ElementId(m_scheduleId)) as ViewSchedule
            ?? throw new McpException($"The schedule Id {m_scheduleId} is invalid.");

        var scheduleDefinition = schedule.Definition;

        // Any operation value other than Add is handled as Remove.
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
        // One transaction spans all entries, so a failure on a later field undoes the earlier
        // ones.
        using (var tran = new Transaction(doc, Properties.Resources.Transaction_AddScheduleSorting))
        {
            tran.Start();
            try
            {
                // OrderBy is stable, so equal SortOrder values keep their input order. Inputs
                // Width (2) and Height (1) are added as Height, then Width.
                var orderedSortFields = m_sortFields.OrderBy(s => s.SortOrder).ToArray();

                int addedCount = 0;
                foreach (var sortField in orderedSortFields)
                {
                    // The lookup ignores case; a blank name returns null.
                    var field = ScheduleToolsHelper.FindScheduleField(scheduleDefinition, sortField.FieldName);
                    if (field is null)
                    {
                        // This plain Exception is caught just below, and its message ends up
                        // inside the wrapping McpException.
                        throw new Exception($"Schedule field '{sortField.FieldName}' not found.");
                    }

                    // Only the field and direction are given; no header, footer or blank-line flag
                    // is assigned here.
                    var sortGroupField = new ScheduleSortGroupField(field.FieldId, sortField.Direction);
                    scheduleDefinition.AddSortGroupField(sortGroupField);
                    addedCount++;
                    uiApp.Application.WriteJournalComment($"Added sort on field '{sortField.FieldName}': {sortField.Direction} (order: {sortField.SortOrder})", false);
                }

                tran.Commit();
                uiApp.Application.WriteJournalComment($"Added {addedCount} sort field(s) to schedule Id {m_scheduleId}", false);
            }
            catch (Exception ex)
            {
                // Undoes all entries added earlier in this request before reporting the failure.
                tran.RollBack();
                throw new McpException($"Failed to add schedule sorting: {ex.Message}");
            }
        }

        // The input length matches addedCount, since a missing field throws before reaching here.
        return new Dictionary<string, object>
        {
            { "outcome", $"Added {m_sortFields.Length} sorting(s) to schedule with Id {m_scheduleId}." }
        };
    }

    private Dictionary<string, object> ExecuteRemove(UIApplication uiApp, Document doc, ScheduleDefinition scheduleDefinition)
    {
        // Index resolution happens outside the transaction, so validation errors never start one.
        var indexesToRemove = ResolveSortingIndexesToRemove(scheduleDefinition);

        using (var tran = new Transaction(doc, Properties.Resources.Transaction_RemoveScheduleSorting))
        {
            tran.Start();
            try
            {
                // Removing in descending order keeps the remaining indexes valid across iterations.
                foreach (int index in indexesToRemove)
                {
                    // Targets resolving to indexes 0 and 2 arrive as [2, 0]. Removing 2 first
                    // leaves entry 0 where it was.
                    scheduleDefinition.RemoveSortGroupField(index);
                    uiApp.Application.WriteJournalComment($"Removed sorting at index {index}", false);
                }

                tran.Commit();
                // When removeAll finds no sortings, nothing is removed, the commit still happens
                // and the outcome reports 0.
                uiApp.Application.WriteJournalComment($"Removed {indexesToRemove.Count} sorting(s) from schedule Id {m_scheduleId}", false);
            }
            catch (Exception ex)
            {
                tran.RollBack();
                throw new McpException($"Failed to remove schedule sorting: {ex.Message}");
            }
        }

        return new Dictionary<string, object>
        {
            { "outcome", $"Removed {indexesToRemove.Count} sorting(s) from schedule with Id {m_scheduleId}." }
        };
    }

    /// <summary>
    /// Resolves the set of schedule sort/group indexes that should be removed for the
    /// Remove operation, restricted to pure sorting entries. Indexes are returned in
    /// descending order so removal can proceed from highest to lowest without
    /// invalidating the remaining indexes.
    /// </summary>
    private List<int> ResolveSortingIndexesToRemove(ScheduleDefinition scheduleDefinition)
    {
        // This is the size of the whole shared list, which index targets are checked against.
        int count = scheduleDefinition.GetSortGroupFieldCount();

        if (m_removeAll)
        {
            var all = new List<int>();
            // Walking from the last entry down gives descending indexes directly, and grouping
            // entries are left out so they survive.
            for (int i = count - 1; i >= 0; i--)
            {
                var sgf = scheduleDefinition.GetSortGroupField(i);
                if (!ScheduleToolsHelper.IsScheduleGrouping(sgf))
                {
                    all.Add(i);
                }
            }
            return all;
        }

        // Descending order and duplicate removal both come from this set, so an entry named by
        // both index and field name is deleted once.
        var resolved = new SortedSet<int>(Comparer<int>.Create((a, b) => b.CompareTo(a)));
        foreach (var target in m_targets)
        {
            if (target.Index is int rawIndex)
            {
                // With 3 entries only 0, 1 and 2 pass; any other value throws.
                if (rawIndex < 0 || rawIndex >= count)
                {
                    throw new McpException($"Sort/group index {rawIndex} is out of range. Schedule has {count} sort/group entr(ies).");
                }
                var sgf = scheduleDefinition.GetSortGroupField(rawIndex);
                // A grouping at a valid index is refused, and the message points to the grouping
                // tool.
                if (ScheduleToolsHelper.IsScheduleGrouping(sgf))
                {
                    throw new McpException($"Entry at index {rawIndex} is a grouping, not a sorting. Use modify_schedule_grouping to remove it.");
                }
                resolved.Add(rawIndex);
                continue;
            }

            // FieldName path. Validity ensures exactly one of FieldName/Index is set — no null check needed here.
            var sortingIndexes = FindSortingIndexesByFieldName(scheduleDefinition, target.FieldName);
            if (sortingIndexes.Count == 0)
            {
                throw new McpException($"No sorting found for field '{target.FieldName}'.");
            }
            if (sortingIndexes.Count > 1)
            {
                // For example, two sortings on Height at indexes 1 and 3 produce "[1, 3]", and the
                // caller must resend the target using index.
                throw new McpException($"Multiple sortings found for field '{target.FieldName}' at indexes [{string.Join(", ", sortingIndexes)}]. Pass 'index' to disambiguate.");
            }
            resolved.Add(sortingIndexes[0]);
        }

        // The list keeps the set's descending order for ExecuteRemove.
        return resolved.ToList();
    }

    private static List<int> FindSortingIndexesByFieldName(ScheduleDefinition scheduleDefinition, string fieldName)
    {
        var result = new List<int>();
        int count = scheduleDefinition.GetSortGroupFieldCount();
        // The upward scan returns ascending indexes; grouping entries are skipped before any name
        // comparison.
        for (int i = 0; i < count; i++)
        {
            var sgf = scheduleDefinition.GetSortGroupField(i);
            if (ScheduleToolsHelper.IsScheduleGrouping(sgf))
            {
                continue;
            }
            var field = scheduleDefinition.GetField(sgf.FieldId);
            // A field that GetField cannot find is ignored, and names match without regard to
            // case.
            if (field != null && string.Equals(field.GetName(), fieldName, StringComparison.OrdinalIgnoreCase))
            {
                result.Add(i);
            }
        }
        return result;
    }
}
