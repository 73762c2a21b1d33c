/*
 * Links a CAD file into the active document inside a transaction, placing it through the active
 * view. LinkCADFile sanitizes and stores its arguments in fields, turning any sanitizer error into
 * an McpException, and then calls ProcessRequest. Execute opens a transaction and calls doc.Link
 * with DWG import options. It commits on success, or rolls back and rethrows, and reports success
 * as a status string.
 */
using System;
using System.Collections.Generic;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using Newtonsoft.Json;
using System.ComponentModel;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.MCP.Tools.Properties;

namespace Autodesk.MCP.Tools.Tools
{
    [McpServerToolType]
    public class LinkCADFileTool : ToolBase
    {
        /// <summary>
        /// Holds the sanitized path once LinkCADFile has run, and Execute passes it to doc.Link
        /// unchanged.
        /// </summary>
        private string filePath = string.Empty;
        private string positioning = "Origin";
        private string[] layerSettings = Array.Empty<string>();

        public override string ToolName => "link_cad_file";

        [McpServerTool(Name = "link_cad_file")]
        [Description("Link CAD files for coordination with engineering drawings and site plans.")]
        public Dictionary<string, object> LinkCADFile(
            [Description("Full file path to the CAD file (.dwg, .dxf)")]
            string filePath,
            [Description("Positioning method: Origin, Manual, Coordinates")]
            string positioning = "Origin",
            [Description("Array of layer import/visibility settings")]
            string[] layerSettings = null)
        {
            this.filePath = filePath ?? string.Empty;
            // A blank path skips sanitizing and reaches doc.Link as is; any failure there is
            // turned into an McpException by Execute's catch.
            if (!string.IsNullOrWhiteSpace(this.filePath))
            {
                try
                {
                    // Sanitizing uses the raw argument, which equals the stored copy here because
                    // this branch runs only for a non-blank path.
                    this.filePath = ToolsHelper.SanitizeFilePath(filePath);
                }
                catch (Exception ex)
                {
                    // The sanitizer's error is rewrapped as an McpException carrying only its
                    // message.
                    throw new McpException(ex.Message);
                }
            }
            // Null arguments fall back to the same defaults as the parameter declarations.
            this.positioning = positioning ?? "Origin";
            this.layerSettings = layerSettings ?? Array.Empty<string>();

            return this.ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;

            // Linking changes the model, so it runs inside a started transaction whose name comes
            // from the resource table.
            using (Transaction trans = new Transaction(doc, Autodesk.MCP.Tools.Properties.Resources.Transaction_LinkCADFile))
            {
                trans.Start();
                try
                {
                    // ThisViewOnly set to false makes the link appear in all views, not only the
                    // active one.
                    var importOptions = new DWGImportOptions { ThisViewOnly = false };
                    // doc.Link is the call made here, using the active view as the placement
                    // view.
                    bool success = doc.Link(filePath, importOptions, doc.ActiveView, out _);
                    // A false return is raised as an exception so that it shares the rollback path
                    // below.
                    if (!success)
                    {
                        throw new Exception("Failed to link CAD file");
                    }

                    // Commit is reached only when doc.Link reported success.
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    // Rollback discards any partial link before rethrowing; a false return
                    // therefore reads "Failed to link CAD file: Failed to link CAD file".
                    trans.RollBack();
                    throw new McpException("Failed to link CAD file: " + ex.Message);
                }
            }

            // Reached only after a commit, since every failure path throws.
            return new Dictionary<string, object>
            {
                { "status", "Success" }
            };
        }
    }
}
