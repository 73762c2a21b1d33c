/*
 * Creates a new schedule for one model category and adds the requested fields to it.
 * CreateSchedule rejects a blank category name, stores the name and the field list in fields, and
 * returns the ProcessRequest result. Execute reads those fields back and finds the category by a
 * case-insensitive name. Within one transaction it creates the schedule, gives it a timestamped
 * name and adds each field it can match, writing progress to the journal along the way.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.MCP.Tools.Properties;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;

namespace Autodesk.MCP.Tools.Tools.Schedule
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class CreateScheduleTool : ToolBase
    {
        public override string ToolName { get; } = "create_schedule";

        private string m_categoryName;
        /// <summary>
        /// Never null after CreateSchedule, because a null argument becomes an empty array; an
        /// empty array yields a schedule with no fields.
        /// </summary>
        private string[] m_fieldNames;

        [McpServerTool(Name = "create_schedule", Title = "Create Schedule", ReadOnly = false)]
        [Description("Creates a schedule for all elements of specified category in the model, with specified fields. Example of a simple prompt to call the tool: Create a schedule for rooms with fields 'Name' nad 'Area'.")]
        public Dictionary<string, object> CreateSchedule(
            [Description("Name of the category of elements the schedule is created for.")] string categoryName,
            [Description("Names of the fields to be included in the schedule.")] string[] fieldNames)
        {
            if (string.IsNullOrWhiteSpace(categoryName))
            {
                throw new McpException("Argument exception for 'categoryName': Category name cannot be empty.");
            }

            m_categoryName = categoryName;
            m_fieldNames = fieldNames ?? System.Array.Empty<string>();

            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;

            // Takes the first category whose name matches ignoring case, so 'rooms' matches
            // 'Rooms'. A name with no match stops here, before any transaction is opened.
            Category schedulableCategory = doc.Settings.Categories.Cast<Category>()
                .FirstOrDefault(cat => cat.Name.Equals(m_categoryName, System.StringComparison.OrdinalIgnoreCase));

            if (schedulableCategory == null)
            {
                throw new McpException($"Category '{m_categoryName}' not found in this document.");
            }

            using (Transaction trans = new Transaction(doc, Properties.Resources.Transaction_CreateSchedule))
            {
                trans.Start();

                try
                {
                    ViewSchedule schedule = ViewSchedule.CreateSchedule(doc, schedulableCategory.Id);
                    // The timestamp has one-second resolution, so two schedules for the same
                    // category get different names only when they are created in different
                    // seconds.
                    schedule.Name = string.Format(Properties.Resources.ScheduleName_Format, m_categoryName, System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));

                    uiApp.Application.WriteJournalComment($"Created schedule '{schedule.Name}' for category '{m_categoryName}'", false);

                    // Read after the schedule exists, because the list comes from the new
                    // schedule's own definition.
                    IList<SchedulableField> availableFields = schedule.Definition.GetSchedulableFields();
                    int fieldsAdded = 0;

                    // Names that are not found among the available fields are skipped without
                    // error. The number that matched appears only in the journal, not in the
                    // returned result.
                    foreach (string fieldName in m_fieldNames)
                    {
                        // Matches on the field's display name ignoring case and takes the first
                        // hit.
                        SchedulableField schedulableField = availableFields.FirstOrDefault(f => f.GetName(doc).Equals(fieldName, System.StringComparison.OrdinalIgnoreCase));
                        if (schedulableField != null)
                        {
                            schedule.Definition.AddField(schedulableField);
                            fieldsAdded++;

                            uiApp.Application.WriteJournalComment($"Added field '{fieldName}' to schedule '{schedule.Name}'", false);
                        }
                    }

                    trans.Commit();
                    // Written after Commit, so it is logged only once the commit has returned.
                    uiApp.Application.WriteJournalComment($"Schedule creation completed: {fieldsAdded} field(s) added", false);

                    return new Dictionary<string, object>
                    {
                        { "status", "Success" },
                        { "scheduleId", schedule.Id.Value },
                        { "scheduleName", schedule.Name }
                    };
                }
                catch (System.Exception ex)
                {
                    // Rolls back the schedule together with any fields added so far, so a failure
                    // leaves no partial schedule in the document.
                    trans.RollBack();
                    throw new McpException("Failed to create schedule: " + ex.Message);
                }
            }
        }
    }
}
