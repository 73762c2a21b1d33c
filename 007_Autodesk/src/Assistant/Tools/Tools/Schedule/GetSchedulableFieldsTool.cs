/*
 * Reports the names of the fields a category can show in a schedule. GetSchedulableFields rejects
 * a blank category name and stores it in a field; Execute finds the category, creates a throwaway
 * schedule for it inside a transaction, reads the names of its schedulable fields, and always
 * rolls the transaction back so that the document is left unchanged. Errors come back through
 * HandleError.
 */
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;

namespace Autodesk.Assistant.Tools.Tools.Schedule
{
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class GetSchedulableFieldsTool : ToolBase
    {
        private string m_categoryName = string.Empty;

        public override string ToolName => "getSchedulableFields";

        [McpServerTool(Name = "getSchedulableFields", Title = "Get Schedulable Fields", ReadOnly = true)]
        [Description("Get all available schedulable fields for a specific category")]
        public Dictionary<string, object> GetSchedulableFields(
            [Description("The category name to get fields for")] string categoryName)
        {
            if (string.IsNullOrWhiteSpace(categoryName))
            {
                return HandleError("Argument exception for 'categoryName': Category name cannot be empty");
            }

            m_categoryName = categoryName;

            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;

                // The category is matched by display name, ignoring case, with null entries
                // skipped; the first match wins.
                Category category = doc.Settings.Categories.Cast<Category>()
                    .FirstOrDefault(cat => cat != null && cat.Name.Equals(m_categoryName, StringComparison.OrdinalIgnoreCase));

                if (category == null)
                {
                    throw new Exception($"Category '{m_categoryName}' not found in this document.");
                }

                string[] availableFields;

                // The field list is read from a real schedule, so one must be created temporarily,
                // and creating it requires a transaction.
                using (Transaction tempTransaction = new Transaction(doc, "Temporary Schedule for Field Discovery"))
                {
                    try
                    {
                        tempTransaction.Start();

                        // If the category cannot be scheduled, this throws; the finally block
                        // still rolls back, and the outer catch reports the message.
                        ViewSchedule tempSchedule = ViewSchedule.CreateSchedule(doc, category.Id);

                        IList<SchedulableField> schedulableFields = tempSchedule.Definition.GetSchedulableFields();

                        // Names are copied into plain strings before the rollback removes the
                        // temporary schedule.
                        availableFields = schedulableFields.Select(f => f.GetName(doc)).ToArray();
                    }
                    finally
                    {
                        // Rollback runs only for a started transaction, so the block also works
                        // when Start itself failed. The transaction is never committed.
                        if (tempTransaction.GetStatus() == TransactionStatus.Started)
                        {
                            tempTransaction.RollBack();
                        }
                    }
                }

                return new Dictionary<string, object>()
                {
                    { "fields", availableFields }
                };
            }
            catch (Exception ex)
            {
                return HandleError($"An error occurred: {ex.Message}");
            }
        }
    }
}
