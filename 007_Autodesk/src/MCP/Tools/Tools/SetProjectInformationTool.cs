/*
 * Writes the project name, number, address and client name into the active document's project
 * information. The tool method stores its arguments in instance fields and then calls
 * ProcessRequest, whose Execute reads those fields inside the Revit API context. The fields
 * therefore carry the request between the two calls and keep their values until the next call. All
 * four values are written in one transaction, and any failure is rolled back and reported as an
 * McpException.
 */
using Autodesk.MCP.Tools.Properties;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.MCP.Tools.Tools
{
    [McpServerToolType]
    public class SetProjectInformationTool : ToolBase
    {
        private string m_projectName;
        private string m_projectNumber;
        private string m_projectAddress;
        private string m_clientName;

        public override string ToolName => "set_project_information";

        [McpServerTool(Name = "set_project_information")]
        [Description("Set project information for title blocks and documentation. Essential for maintaining accurate project identification.")]
        public Dictionary<string, object> SetProjectInformation(
            [Description("Project name")] string projectName,
            [Description("Project number or identifier")] string projectNumber = "",
            [Description("Project address")] string projectAddress = "",
            [Description("Client name")] string clientName = "")
        {
            // Nulls become empty strings, and all four properties are later assigned
            // unconditionally, so omitting an argument clears that value. For example, passing
            // only projectName blanks the number, the address and the client name.
            m_projectName = projectName ?? string.Empty;
            m_projectNumber = projectNumber ?? string.Empty;
            m_projectAddress = projectAddress ?? string.Empty;
            m_clientName = clientName ?? string.Empty;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;

            // Get project information
            ProjectInfo projectInfo = doc.ProjectInformation;

            // Start transaction
            using (Transaction transaction = new Transaction(doc, Properties.Resources.Transaction_SetProjectInformation))
            {
                transaction.Start();
                try
                {

                    // Every assignment happens after Start and before Commit, because document
                    // changes outside an open transaction are refused.
                    projectInfo.Name = m_projectName;
                    projectInfo.Number = m_projectNumber;
                    projectInfo.Address = m_projectAddress;
                    projectInfo.ClientName = m_clientName;

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    // Rolling back undoes any property already set, so a failure on Address leaves
                    // the earlier Name and Number unchanged too. The original message is wrapped
                    // in an McpException, which ToolBase journals as the client-facing message.
                    transaction.RollBack();
                    throw new ModelContextProtocol.McpException("Failed to set project information: " + ex.Message);
                }
            }

            // This is reached only after a successful commit, because the catch always rethrows.
            return new Dictionary<string, object>
            {
                { "status", "Success" }
            };
        }
    }
}
