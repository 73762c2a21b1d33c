/*
 * Adds grouping to an existing Revit schedule from an MCP tool call. AddScheduleGrouping rejects
 * an empty request, stores the schedule id and group inputs in fields and returns through
 * ProcessRequest. Execute reads those fields and, within one transaction, adds one ascending
 * sort/group field per input that carries its header, footer, footer title, count and blank-line
 * flags.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Autodesk.MCP.Tools.Properties;
using Autodesk.MCP.Tools.Models;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using ModelContextProtocol.Server;
using ModelContextProtocol;

namespace Autodesk.MCP.Tools.Tools.Schedule
{
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class AddScheduleGroupingTool : ToolBase
    {
        /// <summary>
        /// Set by AddScheduleGrouping before ProcessRequest and read by Execute.
        /// </summary>
        private long m_scheduleId;
        private ScheduleGroupInput[] m_groupFields;

        public override string ToolName => "add_schedule_grouping";

        [McpServerTool(Name = "add_schedule_grouping", Title = "Add Schedule Grouping", ReadOnly = false), Description("Adds grouping to an existing schedule. Example of a simple prompt to call the tool: In the door schedule with Id 10021 group the doors by Level and by Thickness, in both groups show the footer with the count.")]
        public Dictionary<string, object> AddScheduleGrouping(
            [Description("Id of the schedule to add grouping to.")]
            long scheduleId,
            [Description("Grouping configurations.")]
            ScheduleGroupInput[] groupFields)
        {
            // Validate inputs
            if (groupFields == null || groupFields.Length == 0)
            {
                throw new McpException("No groupings to apply.");
            }

            m_scheduleId = scheduleId;
            m_groupFields = groupFields;

            // External call
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;

            // An id that is missing or does not name a schedule fails before any transaction
            // starts.
            if (doc.GetElement(new ElementId(m_scheduleId)) is not ViewSchedule schedule)
            {
                throw new McpException($"The schedule Id {m_scheduleId} is invalid.");
            }

            var definition = schedule.Definition;

            using var t = new Transaction(doc, Properties.Resources.Transaction_AddScheduleGrouping);
            t.Start();

            try
            {
                var groupCount = 0;

                foreach (var group in m_groupFields)
                {
                    // Fields are found by name among the fields already in the schedule, and an
                    // unknown name aborts the whole batch.
                    var scheduleField = ToolsHelper.FindScheduleField(definition, group.FieldName);
                    if (scheduleField == null)
                    {
                        throw new McpException($"Schedule field '{group.FieldName}' not found.");
                    }

                    // Grouping always sorts ascending because the input has no direction. Inputs
                    // are added in array order, e.g. Level and then Thickness.
                    var sortField = new ScheduleSortGroupField(scheduleField.FieldId, ScheduleSortOrder.Ascending)
                    {
                        ShowHeader = group.ShowHeader,
                        ShowFooter = group.ShowFooter,
                        ShowFooterTitle = group.ShowFooterTitle,
                        ShowFooterCount = group.ShowFooterCount,
                        ShowBlankLine = group.ShowBlankLine
                    };

                    definition.AddSortGroupField(sortField);
                    groupCount++;

                    uiApp.Application.WriteJournalComment($"Added grouping on field '{group.FieldName}' (Header: {group.ShowHeader}, Footer: {group.ShowFooter})", false);
                }

                t.Commit();

                uiApp.Application.WriteJournalComment($"Added {groupCount} grouping field(s) to schedule Id {m_scheduleId}", false);
            }
            catch (Exception ex)
            {
                // A failure on any input rolls back the groups added before it and rewraps the
                // message, including the field-not-found McpException.
                t.RollBack();
                throw new McpException("Failed to add schedule grouping: " + ex.Message);
            }

            return new Dictionary<string, object>
            {
                { "status", "Success" }
            };
        }
    }
}
