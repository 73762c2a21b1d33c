/*
 * Lists the names of the fields that a schedule for a given category could show, without leaving a
 * schedule in the document. GetSchedulableFields rejects a blank category name and stores it in a
 * field. Execute reads the name back and finds the category ignoring case. It then builds a
 * temporary schedule inside a transaction, reads that schedule's schedulable field names and rolls
 * the transaction back.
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
    public class GetSchedulableFieldsTool : ToolBase
    {
        public override string ToolName { get; } = "get_schedulable_fields";

        private string m_categoryName;

        [McpServerTool(Name = "get_schedulable_fields", Title = "Get Schedulable Fields", ReadOnly = true)]
        [Description("Gets all available schedulable fields for a category. Example of a simple prompt to call the tool: List me all schedulable fields for rooms.")]
        public Dictionary<string, object> GetSchedulableFields(
            [Description("Name of the category to get schedulable fields for.")] string categoryName)
        {
            if (string.IsNullOrWhiteSpace(categoryName))
            {
                throw new McpException("Argument exception for 'categoryName': Category name cannot be empty.");
            }

            m_categoryName = categoryName;

            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;

            // Null entries in the category set are skipped before names are compared, and the
            // first case-insensitive match wins.
            Autodesk.Revit.DB.Category category = doc.Settings.Categories.Cast<Autodesk.Revit.DB.Category>()
                .FirstOrDefault(cat => cat != null && cat.Name.Equals(m_categoryName, System.StringComparison.OrdinalIgnoreCase));

            if (category == null)
            {
                throw new McpException($"Category '{m_categoryName}' not found in this document.");
            }

            string[] fields;

            // Schedule creation is required to discover schedulable fields; use a transaction and roll back to avoid adding a schedule to the document.
            using (Transaction trans = new Transaction(doc, Properties.Resources.Transaction_TemporaryScheduleForFieldDiscovery))
            {
                try
                {
                    // Start sits inside the try so that the finally block still runs its status
                    // check if anything after it throws.
                    trans.Start();
                    ViewSchedule tempSchedule = ViewSchedule.CreateSchedule(doc, category.Id);

                    var schedulableFields = tempSchedule.Definition.GetSchedulableFields();
                    // The names are copied into a plain array here, before the rollback removes
                    // the schedule they came from.
                    fields = schedulableFields.Select(f => f.GetName(doc)).ToArray();
                }
                finally
                {
                    // Rolls back only a transaction that reports Started, which prevents a
                    // RollBack call on one that never began. Exceptions from inside the try are
                    // not wrapped in McpException and reach the caller unchanged.
                    if (trans.GetStatus() == TransactionStatus.Started)
                    {
                        trans.RollBack();
                    }
                }
            }

            return new Dictionary<string, object>
            {
                { "fields", fields }
            };
        }
    }
}
