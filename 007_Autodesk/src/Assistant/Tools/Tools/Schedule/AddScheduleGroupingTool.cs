/*
 * Adds sort/group levels to an existing Revit schedule from an array of grouping settings. The
 * tool method rejects only a null or empty array, then stores the schedule id and the array in
 * fields for Execute. Execute resolves the schedule, looks up each named field, and appends one
 * ascending sort/group field per entry inside a single transaction. Any failure rolls back every
 * entry from that call, and the error is returned through HandleError.
 */
using System.ComponentModel;
using Autodesk.Assistant.Tools.Models;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;

namespace Autodesk.Assistant.Tools.Tools.Schedule
{
    /// <summary>
    /// Tool for adding grouping to a schedule with users input.
    /// </summary>
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class AddScheduleGroupingTool : ToolBase
    {
        public override string ToolName => "addScheduleGrouping";
        [McpServerTool(Name = "addScheduleGrouping", Title = "Add Schedule Grouping", ReadOnly = false)]
        [Description("Add grouping to an existing schedule to organize elements by specific fields with headers/footers.")]
        public Dictionary<string, object> AddScheduleGrouping([Description("The schedule ID to add grouping to")] long scheduleId, [Description("Array of group configurations")] ScheduleGroupInput[] groupFields)
        {
            // No per-entry validation happens here, so unknown field names are detected only
            // later, inside the transaction.
            if (groupFields == null || groupFields.Length == 0)
            {
                return HandleError("Argument exception for 'groupFields': At least one group field must be specified");
            }
            m_scheduleId = scheduleId;
            m_groupFields = groupFields;
            return ProcessRequest();
        }

        private long m_scheduleId;
        private ScheduleGroupInput[] m_groupFields = null!;

        /// <summary>
        /// Walks the stored entries in array order. It returns only a status entry on success; a
        /// missing schedule, a missing field or a Revit failure becomes an error result instead.
        /// </summary>
        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;
                // Get the schedule view
                ViewSchedule schedule = doc.GetElement(new ElementId(m_scheduleId)) as ViewSchedule;

                if (schedule == null)
                {
                    throw new Exception($"Invalid schedule ID: {m_scheduleId}");
                }
                ScheduleDefinition definition = schedule.Definition;
                using (Transaction trans = new Transaction(doc, "Add Schedule Grouping"))
                {
                    trans.Start();
                    try
                    {
                        int groupingsAdded = 0;
                        foreach (var groupField in m_groupFields)
                        {
                            // Find the schedule field
                            ScheduleField? scheduleField = ToolsHelper.FindScheduleField(definition, groupField.fieldName);
                            // A missing field throws, and the inner catch then rolls back the
                            // groupings already appended in this call.
                            if (scheduleField == null)
                            {
                                throw new Exception($"Schedule field '{groupField.fieldName}' not found.");
                            }
                            // Create sort group field (grouping)
                            ScheduleSortGroupField sortGroupField = new ScheduleSortGroupField(scheduleField.FieldId, ScheduleSortOrder.Ascending)
                            {
                                ShowHeader = groupField.showHeader,
                                ShowFooter = groupField.showFooter,
                                ShowFooterTitle = groupField.showFooterTitle,
                                ShowFooterCount = groupField.showFooterCount,
                                ShowBlankLine = groupField.showBlankLine
                            };
                            // Sort order is always ascending, and the five display flags are
                            // copied from the entry. AddSortGroupField appends after any existing
                            // sort/group fields, so array order sets nesting: [Level, Type] groups
                            // by Level first, then by Type within each Level.
                            definition.AddSortGroupField(sortGroupField);
                            groupingsAdded++;
                            uiApp.Application.WriteJournalComment($"Added grouping on field '{groupField.fieldName}' (Header: {groupField.showHeader}, Footer: {groupField.showFooter})", false);
                        }
                        trans.Commit();
                        uiApp.Application.WriteJournalComment($"Added {groupingsAdded} grouping field(s) to schedule ID {m_scheduleId}", false);
                    }
                    catch (Exception ex)
                    {
                        // Rolling back before rethrowing leaves the schedule unchanged, and the
                        // outer catch turns the wrapped message into the error result.
                        trans.RollBack();
                        throw new Exception($"Failed to add schedule grouping: {ex.Message}");
                    }
                    return new Dictionary<string, object>
                    {
                        { "status", "Success" }
                    };
                }
            }
            catch (Exception ex)
            {
                return HandleError($"An error occurred: {ex.Message}");
            }
        }
    }
}
