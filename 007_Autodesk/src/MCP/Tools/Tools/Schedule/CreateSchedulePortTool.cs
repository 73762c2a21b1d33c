/*
 * Places an existing schedule view onto a sheet as a schedule instance at a given point, measured
 * in feet. CreateSchedulePort checks the shape of the position array, stores the sheet id,
 * schedule id and position in fields, and returns whatever ProcessRequest returns. Execute
 * receives the UIApplication, reads those fields back, resolves both ids in the active document
 * and creates the instance inside one transaction. The fields are the only hand-off between the
 * two methods, so they must be set before Execute reads them.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.MCP.Tools.Properties;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;

namespace Autodesk.MCP.Tools.Tools.Schedule
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class CreateSchedulePortTool : ToolBase
    {
        public override string ToolName { get; } = "create_schedule_port";

        /// <summary>
        /// Raw element id values that are not checked until Execute resolves them, so any long is
        /// accepted at this point.
        /// </summary>
        private long m_sheetId;
        private long m_scheduleId;
        /// <summary>
        /// Never null after CreateSchedulePort, because a null argument becomes an empty array; it
        /// holds either no values or at least two.
        /// </summary>
        private double[] m_position;

        [McpServerTool(Name = "create_schedule_port", Title = "Create Schedule Port", ReadOnly = false)]
        [Description("Places a schedule on a sheet at given location. Example of a simple prompt to call the tool: Place the schedule with Id 10022 on the sheet with Id 10021, place it at location (0.1, 1.8).")]
        public Dictionary<string, object> CreateSchedulePort(
            [Description("Id of the sheet to place the shedule on.")] long sheetId,
            [Description("Id of the schedule to place.")] long scheduleId,
            [Description("2-dimensional schedule position on the sheet, unit is foot. Send null or an array with no elements to use the default position, which is X = 0 and Y = 0.")] double[] schedulePosition)
        {
            // Only a one-element array is rejected. Null and empty arrays fall back to the origin,
            // and arrays of three or more values pass, with the extra values ignored in Execute.
            if (schedulePosition != null && schedulePosition.Length > 0 && schedulePosition.Length < 2)
            {
                throw new McpException("Argument exception for 'schedulePosition': Position array must have at least 2 values (X, Y) or be empty.");
            }

            m_sheetId = sheetId;
            m_scheduleId = scheduleId;
            m_position = schedulePosition ?? System.Array.Empty<double>();

            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;

            // An id that exists but is not a sheet also yields null through the as-cast, so a
            // missing sheet and a wrong element type get the same error.
            ViewSheet sheet = doc.GetElement(new ElementId(m_sheetId)) as ViewSheet;
            if (sheet == null)
            {
                throw new McpException($"The sheet Id {m_sheetId} is invalid.");
            }

            ViewSchedule schedule = doc.GetElement(new ElementId(m_scheduleId)) as ViewSchedule;
            if (schedule == null)
            {
                throw new McpException($"The schedule Id {m_scheduleId} is invalid.");
            }

            // For example, [0.1, 1.8] becomes XYZ(0.1, 1.8, 0), and an empty array leaves the
            // origin; Z is 0 in every case.
            XYZ position = new XYZ(0, 0, 0);
            if (m_position != null && m_position.Length >= 2)
            {
                position = new XYZ(m_position[0], m_position[1], 0);
            }

            using (Transaction trans = new Transaction(doc, Properties.Resources.Transaction_PlaceScheduleOnSheet))
            {
                trans.Start();

                try
                {
                    ScheduleSheetInstance instance = ScheduleSheetInstance.Create(doc, sheet.Id, schedule.Id, position);

                    // Coordinates are rounded to two decimals only in this journal text, so 0.1
                    // shows as 0.10; the instance itself uses the unrounded point.
                    string message = $"Placed schedule '{schedule.Name}' (Id: {m_scheduleId}) on sheet '{sheet.SheetNumber} - {sheet.Name}' at position ({position.X:F2}, {position.Y:F2})";
                    uiApp.Application.WriteJournalComment(message, false);

                    trans.Commit();

                    return new Dictionary<string, object>
                    {
                        { "status", "Success" },
                        { "instanceId", instance.Id.Value }
                    };
                }
                catch (System.Exception ex)
                {
                    // Any exception inside the try undoes the transaction and is rethrown as an
                    // McpException that carries only the inner message.
                    trans.RollBack();
                    throw new McpException("Failed to place schedule on sheet: " + ex.Message);
                }
            }
        }
    }
}
