/*
 * Creates a new schedule for a category chosen by name and adds the requested fields that the
 * category offers. CreateSchedule rejects a blank category name and stores the name and field list
 * in fields; Execute finds the category, creates and names the schedule, matches field names
 * against its schedulable fields and commits. The new schedule's id and name are returned; errors
 * are rolled back and returned through HandleError.
 */
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;

namespace Autodesk.Assistant.Tools.Tools.Schedule
{
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class CreateScheduleTool : ToolBase
    {
        private string m_categoryName = string.Empty;

        private string[] m_fieldNames = Array.Empty<string>();

        public override string ToolName => "createSchedule";

        [McpServerTool(Name = "createSchedule", Title = "Create Schedule", ReadOnly = false)]
        [Description("Create a schedule for a specific category and fields.")]
        public Dictionary<string, object> CreateSchedule(
            [Description("The category name")] string categoryName,
            [Description("The list of field names")] string[] fieldNames)
        {
            // A blank name is rejected before ProcessRequest, so Execute never searches for an
            // empty category name.
            if (string.IsNullOrWhiteSpace(categoryName))
            {
                return HandleError("Argument exception for 'categoryName': Category name cannot be empty");
            }

            m_categoryName = categoryName;
            // A null field list becomes empty, which yields a schedule with no added fields.
            m_fieldNames = fieldNames ?? Array.Empty<string>();

            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;

                // The category is matched by display name, ignoring case; the first match wins.
                Category category = doc.Settings.Categories.Cast<Category>()
                    .FirstOrDefault(cat => cat.Name.Equals(m_categoryName, StringComparison.OrdinalIgnoreCase));

                if (category == null)
                {
                    throw new Exception($"Category '{m_categoryName}' not found in this document.");
                }

                using Transaction transaction = new Transaction(doc, "Create Schedule");
                transaction.Start();

                try
                {
                    ViewSchedule schedule = ViewSchedule.CreateSchedule(doc, category.Id);
                    // The name is the category name followed by the local time to the second, in
                    // year-month-day_hour-minute-second form.
                    schedule.Name = $"{m_categoryName} Schedule {DateTime.Now:yyyy-MM-dd_HH-mm-ss}";

                    uiApp.Application.WriteJournalComment($"Created schedule '{schedule.Name}' for category '{m_categoryName}'", false);

                    // Field names are matched against what this schedule's category can show, so a
                    // name valid for another category does not match here.
                    IList<SchedulableField> availableFields = schedule.Definition.GetSchedulableFields();

                    int addedFields = 0;
                    foreach (string fieldName in m_fieldNames)
                    {
                        // Matching ignores case and returns the first field with that name.
                        SchedulableField schedulableField = availableFields.FirstOrDefault(f => 
                            f.GetName(doc).Equals(fieldName, StringComparison.OrdinalIgnoreCase));

                        // Names with no matching field are skipped without error, so addedFields
                        // can be smaller than the number of requested names.
                        if (schedulableField != null)
                        {
                            schedule.Definition.AddField(schedulableField);
                            addedFields++;
                            uiApp.Application.WriteJournalComment($"Added field '{fieldName}' to schedule '{schedule.Name}'", false);
                        }
                    }

                    transaction.Commit();
                    uiApp.Application.WriteJournalComment($"Schedule creation completed: {addedFields} field(s) added", false);

                    // The returned id and name identify the committed schedule for follow-up calls
                    // such as sorting or placing it on a sheet.
                    return new Dictionary<string, object>()
                    {
                        { "status", "Success" },
                        { "scheduleId", schedule.Id.Value },
                        { "scheduleName", schedule.Name }
                    };
                }
                catch (Exception ex)
                {
                    // Rolls back the schedule and any fields added before the failure.
                    transaction.RollBack();
                    throw new Exception($"Failed to create schedule: {ex.Message}");
                }
            }
            catch (Exception ex)
            {
                return HandleError($"An error occurred: {ex.Message}");
            }
        }
    }
}
