namespace Autodesk.Assistant.Tools.Tools
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using ModelContextProtocol.Server;
    using Newtonsoft.Json;


    /// <summary>
    /// Links a DWG or DXF into the active view inside its own transaction; the fields carry
    /// arguments from the MCP call into Execute.
    /// </summary>
    [McpServerToolType]
    public class LinkCADFileTool : ToolBase
    {
        private string m_filePath = null!;
        private string m_positioning = null!;
        private string[] m_layerSettings = null!;


        /// <summary>
        /// Tool name
        /// </summary>
        public override string ToolName => "linkCADFile";

        [McpServerTool(Name = "linkCADFile")]
        [Description("Link CAD files for coordination with engineering drawings and site plans.")]
        public Dictionary<string, object> LinkCADFile(
            [Description("Full file path to the CAD file (.dwg, .dxf)")] string filePath,
            [Description("Positioning method: Origin, Manual, Coordinates")] string positioning = "Origin",
            [Description("Array of layer import/visibility settings")] string[] layerSettings = null)
        {
            // A null path becomes empty so the sanitizer is skipped; doc.Link then fails and the
            // error comes back through HandleError.
            m_filePath = filePath ?? string.Empty;

            if (!string.IsNullOrWhiteSpace(m_filePath))
            {
                try
                {
                    // A path the sanitizer rejects is reported before any Revit work is queued.
                    m_filePath = ToolsHelper.SanitizeFilePath(filePath);
                }
                catch (Exception ex)
                {
                    return HandleError(ex.Message);
                }
            }

            // Positioning and layer settings are stored with defaults but Execute does not read
            // them.
            m_positioning = positioning ?? "Origin";
            m_layerSettings = layerSettings ?? Array.Empty<string>();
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

                using (Transaction transaction = new Transaction(doc, "Link CAD File"))
                {
                    transaction.Start();

                    try
                    {
                        // Link CAD file
                        DWGImportOptions importOptions = new DWGImportOptions
                        {
                            ThisViewOnly = false
                        };

                        // Link to active view
                        ElementId importInstanceId;
                        // With ThisViewOnly false the link is visible in all views even though
                        // it is placed through the active view.
                        bool success = doc.Link(m_filePath, importOptions, doc.ActiveView, out importInstanceId);

                        if (!success)
                        {
                            throw new Exception("Failed to link CAD file");
                        }

                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        // Rolling back here leaves the model unchanged when Link throws or
                        // returns false; the rethrow keeps the cause in the message.
                        transaction.RollBack();
                        throw new Exception($"Failed to link CAD file: {ex.Message}");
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
