/*
 * Overwrites the four basic project information fields (name, number, address, client) in one
 * transaction. The tool method stores its arguments in fields, replacing null with an empty
 * string, then calls ProcessRequest, which runs Execute in the Revit API context where the fields
 * are read back. The fields are the only channel between the two calls, so they must be set before
 * ProcessRequest. If any setter throws, the transaction is rolled back.
 */
namespace Autodesk.Assistant.Tools.Tools
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using ModelContextProtocol.Server;


    [McpServerToolType]
    public class SetProjectInformationTool : ToolBase
    {
        /// <summary>
        /// Filled by SetProjectInformation right before ProcessRequest and read only in Execute;
        /// the null! initializer only silences nullable warnings.
        /// </summary>
        private string m_projectName = null!;
        private string m_projectNumber = null!;
        private string m_projectAddress = null!;
        private string m_clientName = null!;

        /// <summary>
        /// Tool name
        /// </summary>
        public override string ToolName => "setProjectInformation";

        [McpServerTool(Name = "setProjectInformation")]
        [Description("Set project information for title blocks and documentation. Essential for maintaining accurate project identification.")]
        public Dictionary<string, object> SetProjectInformation(
            [Description("Project name")] string projectName,
            [Description("Project number or identifier")] string projectNumber = "",
            [Description("Project address")] string projectAddress = "",
            [Description("Client name")] string clientName = "")
        {
            // Null becomes empty, so Execute never assigns null; a null name therefore clears the
            // project name instead of leaving it as it was.
            m_projectName = projectName ?? string.Empty;
            // Omitted arguments default to empty and are still written, so a call with only
            // projectName "Tower" sets the name and clears number, address and client.
            m_projectNumber = projectNumber ?? string.Empty;
            m_projectAddress = projectAddress ?? string.Empty;
            m_clientName = clientName ?? string.Empty;

            return ProcessRequest();
        }


        /// <summary>
        /// Execute the tool
        /// </summary>
        /// <param name="uiApp">Revit UIApplication</param>
        /// <returns>Dictionary containing execution result</returns>
        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                var doc = uiApp.ActiveUIDocument.Document;
                ProjectInfo projectInfo = doc.ProjectInformation;
                // Revit needs an open transaction for any change to the document; the using block
                // disposes it even when the rethrow below leaves early.
                using (Transaction transaction = new Transaction(doc, "Set Project Information"))
                {
                    transaction.Start();

                    try
                    {
                        // Set basic project properties
                        projectInfo.Name = m_projectName;
                        projectInfo.Number = m_projectNumber;
                        projectInfo.Address = m_projectAddress;
                        projectInfo.ClientName = m_clientName;

                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        // Undoes setters that already ran; if setting Address throws after Name
                        // and Number were assigned, both of those revert.
                        transaction.RollBack();
                        // Rethrown with context so the outer catch produces "An error occurred:
                        // Failed to set project information: ..." in the error dictionary.
                        throw new Exception($"Failed to set project information: {ex.Message}");
                    }
                }

                var result = new Dictionary<string, object>
                {
                    { "status", "Success" }
                };

                return result;
            }
            catch (Exception ex)
            {
                return HandleError("An error occurred: " + ex.Message);
            }
        }
    }
}
