/*
 * Adds one or more sort levels to an existing schedule. AddScheduleSorting rejects an empty or
 * null list and stores the id and sort inputs in fields; Execute orders the inputs by SortOrder,
 * resolves each field name with ToolsHelper.FindScheduleField and appends a sort group for each,
 * all in one transaction. If any field name is missing, the transaction is rolled back, so either
 * all requested sorts are added or none are.
 */
using System.ComponentModel;
using System.Text.Json;
using System.Text.Json.Serialization;
using Autodesk.Assistant.Tools.Models;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;

namespace Autodesk.Assistant.Tools.Tools.Schedule
{
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class AddScheduleSortingTool : ToolBase
    {
        private long m_scheduleId;

        private ScheduleSortInput[]? m_sortFields;

        public override string ToolName => "addScheduleSorting";

        [McpServerTool(Name = "addScheduleSorting", Title = "Add Schedule Sorting", ReadOnly = false)]
        [Description("Add sorting to an existing schedule to order elements by specific fields.")]
        public Dictionary<string, object> AddScheduleSorting(
                [Description("The schedule ID to add sorting to")] long scheduleId,
                [Description("Array of sort configurations")] ScheduleSortInput[] sortFields)
        {
            // The check runs before ProcessRequest, so an empty request never reaches Execute and
            // m_sortFields is non-null there.
            if (sortFields == null || sortFields.Length == 0)
            {
                return HandleError("Argument exception for 'sortFields': At least one sort field must be specified");
            }

            m_scheduleId = scheduleId;
            m_sortFields = sortFields;

            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;

                // A bad id and an id of an element that is not a schedule give the same error.
                if (doc.GetElement(new ElementId(m_scheduleId)) is not ViewSchedule schedule)
                {
                    throw new Exception($"Invalid schedule ID: {m_scheduleId}");
                }

                ScheduleDefinition definition = schedule.Definition;

                using Transaction transaction = new Transaction(doc, "Add Schedule Sorting");
                transaction.Start();

                try
                {
                    // Sort the fields by SortOrder to ensure we process them in the right order
                    var sortedFields = m_sortFields.OrderBy(s => s.SortOrder).ToArray();
                    // Counts only the sort groups actually added, for the journal summary after
                    // commit.
                    int addedCount = 0;

                    // OrderBy is stable, so inputs with equal SortOrder keep their input order.
                    // For example, {Level, 2} and {Name, 1} are added Name first, then Level.
                    foreach (var sortInput in sortedFields)
                    {
                        // A missing field aborts the whole batch instead of being skipped.
                        ScheduleField? scheduleField = ToolsHelper.FindScheduleField(definition, sortInput.FieldName);
                        if (scheduleField == null)
                        {
                            throw new Exception($"Schedule field '{sortInput.FieldName}' not found.");
                        }

                        ScheduleSortGroupField sortGroupField = new ScheduleSortGroupField(scheduleField.FieldId, sortInput.Direction);
                        // Each call appends to the schedule's existing sort groups, so sorts
                        // already present stay ahead of the new ones.
                        definition.AddSortGroupField(sortGroupField);
                        addedCount++;

                        uiApp.Application.WriteJournalComment($"Added sort on field '{sortInput.FieldName}': {sortInput.Direction} (order: {sortInput.SortOrder})", false);
                    }

                    transaction.Commit();
                    uiApp.Application.WriteJournalComment($"Added {addedCount} sort field(s) to schedule ID {m_scheduleId}", false);
                }
                catch (Exception ex)
                {
                    // Undoes any sort groups added earlier in the loop before the error
                    // propagates.
                    transaction.RollBack();
                    // The message is wrapped twice, once here and once by the outer catch. For
                    // example: "An error occurred: Failed to add schedule sorting: Schedule field
                    // 'X' not found."
                    throw new Exception($"Failed to add schedule sorting: {ex.Message}");
                }
            }
            catch (Exception ex)
            {
                return HandleError($"An error occurred: {ex.Message}");
            }

            return new Dictionary<string, object>()
            {
                { "status", "Success" }
            };
        }
    }
}
