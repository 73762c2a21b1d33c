/*
 * Places a schedule on a sheet at a given point and returns the id of the new schedule instance.
 * CreateSchedulePort validates the position array and stores the sheet id, schedule id and
 * position in fields; Execute checks that both ids resolve to the right element types, builds the
 * insertion point and creates the instance in one transaction. Errors are rolled back, wrapped and
 * returned through HandleError.
 */
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;

namespace Autodesk.Assistant.Tools.Tools.Schedule
{
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class CreateSchedulePortTool : ToolBase
    {
        private long m_sheetId;
        private long m_scheduleId;
        private double[]? m_position;

        public override string ToolName => "createSchedulePort";

        [McpServerTool(Name = "createSchedulePort", Title = "Create Schedule Port", ReadOnly = false)]
        [Description("Place a schedule on the sheet at the given location.")]
        public Dictionary<string, object> CreateSchedulePort(
                [Description("The sheet id")] long sheetId,
                [Description("The schedule id")] long scheduleId,
                [Description("The schedule position on the sheet in 2D X Y plane, units: ft")] double[]? schedulePosition)
        {
            // Only a one-element array is rejected. Null or empty means the origin, and values
            // after the second are ignored.
            if (schedulePosition != null && schedulePosition.Length > 0 && schedulePosition.Length < 2)
            {
                return HandleError("Argument exception for 'schedulePosition': Position array must have at least 2 values (X, Y) or be empty");
            }

            m_sheetId = sheetId;
            m_scheduleId = scheduleId;
            // Null becomes an empty array so that Execute's length check selects the origin.
            m_position = schedulePosition ?? Array.Empty<double>();

            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;
                if (doc.GetElement(new ElementId(m_sheetId)) is not ViewSheet sheet)
                {
                    throw new Exception($"Invalid sheet ID: {m_sheetId}");
                }
                if (doc.GetElement(new ElementId(m_scheduleId)) is not ViewSchedule schedule)
                {
                    throw new Exception($"Invalid schedule ID: {m_scheduleId}");
                }

                // The point lies in the sheet's XY plane with Z fixed at 0. For example, [1.5,
                // 2.0, 9] gives (1.5, 2.0, 0), and an empty array gives (0, 0, 0).
                XYZ position = new XYZ(0, 0, 0);
                if (m_position != null && m_position.Length >= 2)
                {
                    position = new XYZ(m_position[0], m_position[1], 0);
                }

                using Transaction transaction = new Transaction(doc, "Place Schedule On Sheet");
                transaction.Start();

                try
                {
                    // Creating the instance changes the document, which is why it runs inside the
                    // started transaction.
                    ScheduleSheetInstance instance = ScheduleSheetInstance.Create(doc, sheet.Id, schedule.Id, position);

                    uiApp.Application.WriteJournalComment($"Placed schedule '{schedule.Name}' (ID: {m_scheduleId}) on sheet '{sheet.SheetNumber} - {sheet.Name}' at position ({position.X:F2}, {position.Y:F2})", false);

                    transaction.Commit();

                    // The instance id is read after commit and returned as a long.
                    return new Dictionary<string, object>()
                    {
                        { "status", "Success" },
                        { "instanceId", instance.Id.Value }
                    };
                }
                catch (Exception ex)
                {
                    // Rolling back discards a partly created instance; the rethrow lets the outer
                    // catch build the error result.
                    transaction.RollBack();
                    throw new Exception($"Failed to place schedule on sheet: {ex.Message}");
                }
            }
            catch (Exception ex)
            {
                return HandleError($"An error occurred: {ex.Message}");
            }
        }
    }
}
