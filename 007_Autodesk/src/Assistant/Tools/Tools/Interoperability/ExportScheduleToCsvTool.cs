/*
 * Exports one schedule view of the active Revit document to a comma-delimited CSV file. The tool
 * entry method rejects the invalid-id sentinel and resolves the target directory: the Documents
 * folder when none is given, otherwise a sanitized path. It stores both values in fields before
 * calling ProcessRequest, and Execute reads those fields, so they must be set first. Execute looks
 * up the schedule, makes sure the directory exists, derives a unique file name from the schedule
 * name, exports, and reports the full path.
 */
using Autodesk.Assistant.Tools.Core;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;
using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.Assistant.Tools.Tools.Interoperability
{
    /// <summary>
    /// Tool for exporting a schedule to a CSV file.
    /// </summary>
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class ExportScheduleToCsvTool : ToolBase
    {
        private long m_scheduleId;
        private string m_directoryPath;

        public override string ToolName => "exportScheduleToCsv";

        /// <summary>
        /// Export a schedule to CSV file.
        /// </summary>
        [McpServerTool(Name = "exportScheduleToCsv", Title = "Export Schedule to CSV", ReadOnly = true)]
        [Description("Export a schedule to a CSV file.")]
        public Dictionary<string, object> ExportScheduleToCsv(
            [Description("The schedule id")] long scheduleId,
            [Description("The fully qualified directory path where the CSV file will be saved. Filename auto-generated. If not provided, saves to user's Documents folder.")] string directoryPath = null)
        {
            // Only the invalid-id sentinel is rejected here. Any other id, whether or not it
            // exists, passes and is checked later by GetSchedule inside Execute.
            if (scheduleId == ElementId.InvalidElementId.Value) {
                return HandleError("Schedule ID is invalid.");
            }

            if (string.IsNullOrWhiteSpace(directoryPath)) {
                directoryPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            }
            else {
                try {
                    directoryPath = ToolsHelper.SanitizeDirectoryPath(directoryPath);
                }
                catch (System.Exception ex) {
                    // A sanitizing failure is returned as the tool error, using the exception
                    // message, instead of propagating to the caller.
                    return HandleError(ex.Message);
                }
            }

            m_scheduleId = scheduleId;
            m_directoryPath = directoryPath;

            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;

                ViewSchedule schedule = GetSchedule(doc, m_scheduleId);
                ToolsHelper.CreateDirectory(m_directoryPath);

                // The unique path is built from the schedule name and the "csv" extension, and it
                // is also the path shown in the success message.
                string filePath = ToolsHelper.GenerateUniqueFilePath(m_directoryPath, schedule.Name, "csv");
                // Keeps only the text after the last backslash, e.g. "C:\Docs\Rooms.csv" gives
                // "Rooms.csv". With no backslash, LastIndexOf returns -1, the start becomes 0, and
                // the whole string is kept. Export takes the folder and the file name separately.
                string fileName = filePath[(filePath.LastIndexOf('\\') + 1)..];
                var viewScheduleExportOptions = new ViewScheduleExportOptions() { FieldDelimiter = "," };

                schedule.Export(m_directoryPath, fileName, viewScheduleExportOptions);

                return new Dictionary<string, object> { { "Success", "Schedule successfully exported to " + filePath + "." } };
            }
            catch (System.Exception ex)
            {
                // Any failure, including the lookup exceptions thrown by GetSchedule, becomes an
                // error result with its message prefixed.
                return HandleError("An error occurred: " + ex.Message);
            }
        }

        private static ViewSchedule GetSchedule(Document doc, long scheduleId)
        {
            // Throws separately for a missing element and for an element of another type, naming
            // its runtime type, so the message from Execute's catch tells which case occurred.
            Element scheduleElement = doc.GetElement(new ElementId(scheduleId)) ?? throw new System.Exception($"Element with ID {scheduleId} not found.");
            if (scheduleElement is not ViewSchedule)
                throw new System.Exception($"Element with ID {scheduleId} is not a schedule. Found: {scheduleElement.GetType().Name}");

            return scheduleElement as ViewSchedule;
        }
    }
}
