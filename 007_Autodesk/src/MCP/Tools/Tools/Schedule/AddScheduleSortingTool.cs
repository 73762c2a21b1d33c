/*
 * Adds sorting to an existing Revit schedule from an MCP tool call. AddScheduleSorting rejects an
 * empty request and stores the schedule id and sort inputs in fields for Execute, then returns
 * through ProcessRequest. Execute orders the inputs by their SortOrder value and adds one sort
 * field per input with the requested direction. All of this runs in a single transaction that is
 * rolled back if any field name is missing.
 */
using System;
using System.ComponentModel;
using System.Linq;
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
    public class AddScheduleSortingTool : ToolBase
    {
        /// <summary>
        /// Set by AddScheduleSorting and read by Execute.
        /// </summary>
        private long m_scheduleId;
        private ScheduleSortInput[] m_sortFields;

        public override string ToolName => "add_schedule_sorting";

        [McpServerTool(Name = "add_schedule_sorting", Title = "Add Schedule Sorting", ReadOnly = false), Description("Adds sorting to an existing schedule. Example of a simple prompt to call the tool: Sort the doors in the door schedule with Id 10021 descending by Height and then by Width.")]
        public Dictionary<string, object> AddScheduleSorting(
            [Description("Id of the schedule to add sorting to.")]
            long scheduleId,
            [Description("Sorting configurations.")]
            ScheduleSortInput[] sortFields)
        {
            // Validate inputs
            if (sortFields == null || sortFields.Length == 0)
            {
                throw new McpException("No sortings to apply.");
            }

            m_scheduleId = scheduleId;
            m_sortFields = sortFields;

            // External call
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;

            if (doc.GetElement(new ElementId(m_scheduleId)) is not ViewSchedule schedule)
            {
                throw new McpException($"The schedule Id {m_scheduleId} is invalid.");
            }

            var definition = schedule.Definition;

            using var t = new Transaction(doc, Properties.Resources.Transaction_AddScheduleSorting);
            t.Start();

            try
            {
                // Inputs are added by ascending SortOrder, not array order, and OrderBy is stable,
                // so ties keep array order. Example: [Width with order 2, Height with order 1]
                // adds Height first, then Width.
                var orderedSorts = m_sortFields.OrderBy(s => s.SortOrder).ToArray();
                var sortCount = 0;

                foreach (var sort in orderedSorts)
                {
                    var scheduleField = ToolsHelper.FindScheduleField(definition, sort.FieldName);
                    if (scheduleField == null)
                    {
                        throw new Exception($"Schedule field '{sort.FieldName}' not found.");
                    }

                    // Only the field and the direction are set here, and no header or footer flags
                    // are touched.
                    var sortField = new ScheduleSortGroupField(scheduleField.FieldId, sort.Direction);
                    definition.AddSortGroupField(sortField);
                    sortCount++;

                    uiApp.Application.WriteJournalComment($"Added sort on field '{sort.FieldName}': {sort.Direction} (order: {sort.SortOrder})", false);
                }

                t.Commit();

                uiApp.Application.WriteJournalComment($"Added {sortCount} sort field(s) to schedule Id {m_scheduleId}", false);
            }
            catch (Exception ex)
            {
                // The rollback removes the sort fields already added in this call before the error
                // is rewrapped.
                t.RollBack();
                throw new McpException("Failed to add schedule sorting: " + ex.Message);
            }

            return new Dictionary<string, object>
            {
                { "status", "Success" }
            };
        }
    }
}
