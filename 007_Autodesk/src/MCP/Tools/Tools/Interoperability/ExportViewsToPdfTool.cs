/*
 * Exports printable Revit views into one combined PDF, saved in a chosen folder or a default one.
 * exportViewsToPdf normalises and checks the mode, view ids and directory, stores them in fields,
 * and hands off to ProcessRequest. Execute reads those fields, resolves the views for the chosen
 * mode, builds a unique file path through ToolsHelper, and calls Document.Export. In background
 * mode the response comes back once the export has started, without checking the file. In
 * foreground mode the file must exist afterwards, and its size and creation time are reported.
 */
using ModelContextProtocol.Server;
using System.ComponentModel;
using Autodesk.MCP.Tools.Tools;
using Autodesk.MCP.Tools.Properties;
using ModelContextProtocol;

namespace Autodesk.MCP.Tools.Tools.Interoperability
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class ExportViewsToPdfTool : ToolBase
    {
        /// <summary>
        /// Checked request state that Execute reads. It is overwritten on every call.
        /// </summary>
        private long[] m_viewIds;
        private string m_directoryPath;
        private string m_exportMode;
        private bool m_exportInBackground;
        public override string ToolName => "export_views_to_pdf";

        [McpServerTool(Name = "export_views_to_pdf", Title = "Export Views to PDF", ReadOnly = true)]
        [Description("Exports many printable views to a single PDF file. Example of a simple prompt to call the tool: Export views with Ids 10021, 10022 and 10023 to a .pdf file and save it in folder C:/my/file/path, perform the export in background.")]
        public Dictionary<string, object> exportViewsToPdf(
            [Description("(optional) Export mode: 'ByViewList' (export list of views by Ids), 'CurrentView' (export current active view). Default is 'ByViewList'.")]
            string exportMode = "ByViewList",
            [Description("(optional) Ids of the views to export. Required for 'ByViewList' mode, ignored for other modes.")]
            long[] viewIds = null,
            [Description("(optional) The fully qualified directory path where the PDF file will be saved. If not provided, saves to user's Documents folder. Filename is auto-generated.")]
            string directoryPath = null,
            [Description("(optional) Whether to export in background mode. If true (default), export runs in background without blocking UI. If false, export runs in foreground.")]
            bool exportInBackground = true)
        {
            // Validate export mode
            if (string.IsNullOrWhiteSpace(exportMode))
            {
                // A blank or whitespace mode falls back to the default. Any other text is trimmed
                // and then compared case-sensitively, so "currentview" is rejected.
                exportMode = "ByViewList";
            }
            else
            {
                exportMode = exportMode.Trim();
                if (exportMode != "ByViewList" && exportMode != "CurrentView")
                {
                    throw new McpException($"Invalid export mode: '{exportMode}'. Supported modes are: 'ByViewList', 'CurrentView'.");
                }
            }

            // Validate based on export mode
            if (exportMode == "ByViewList")
            {
                // View ids are required only for ByViewList. In CurrentView mode any ids passed in
                // are stored but never read.
                if (viewIds == null || viewIds.Length == 0)
                {
                    throw new McpException("Element Ids array cannot be null or empty for 'ByViewList' mode.");
                }
            }

            // Set default directory path if not provided
            if (string.IsNullOrWhiteSpace(directoryPath))
            {
                // Without a directory, the user's Documents folder is used, and it is not passed
                // through SanitizeDirectoryPath.
                directoryPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            }
            else
            {
                try
                {
                    // Any exception from sanitising is rethrown as an McpException with the same
                    // message, so the caller sees the reason.
                    directoryPath = ToolsHelper.SanitizeDirectoryPath(directoryPath);
                }
                catch (Exception ex)
                {
                    throw new McpException(ex.Message);
                }
            }

            // Store validated values for use in Execute method
            m_viewIds = viewIds;
            m_directoryPath = directoryPath;
            m_exportMode = exportMode;
            m_exportInBackground = exportInBackground;

            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(Autodesk.Revit.UI.UIApplication uiApp)
        {
            Autodesk.Revit.DB.Document doc = uiApp.ActiveUIDocument.Document;
            // The active view is read up front in both modes because CurrentView also uses it for
            // the file name and the success message.
            Autodesk.Revit.DB.View activeView = doc.ActiveView;

            // Collect printable views based on export mode
            List<Autodesk.Revit.DB.ElementId> printableViews = new List<Autodesk.Revit.DB.ElementId>();

            switch (m_exportMode)
            {
                case "ByViewList":
                    // Collect printable views from the provided view Ids
                    foreach (long vId in m_viewIds)
                    {
                        // Ids that do not resolve, are not views, or cannot be printed are dropped
                        // without any failure message, and the request fails only if none remain.
                        // Example: for ids 10021, 10022 and 10023 where 10022 is not printable, 2
                        // views are exported.
                        Autodesk.Revit.DB.Element elem = doc.GetElement(new Autodesk.Revit.DB.ElementId(vId));
                        if (elem is Autodesk.Revit.DB.View view && view.CanBePrinted)
                        {
                            printableViews.Add(view.Id);
                        }
                    }
                    if (printableViews.Count == 0)
                    {
                        throw new McpException("No valid printable views found in the provided list.");
                    }
                    break;

                case "CurrentView":
                    // CurrentView exports exactly one view, the active one, and ignores m_viewIds.
                    if (activeView == null)
                    {
                        throw new McpException("Active view not found.");
                    }

                    if (!activeView.CanBePrinted)
                    {
                        throw new McpException($"Active view '{activeView.Name}' (Id: {activeView.Id.Value}) cannot be printed/exported to PDF.");
                    }

                    printableViews.Add(activeView.Id);
                    break;

                default:
                    // Only reached if m_exportMode holds something other than the two modes that
                    // exportViewsToPdf accepts.
                    throw new McpException($"Unsupported export mode: '{m_exportMode}'.");
            }

            // Generate filename with simple naming scheme
            string baseName = m_exportMode == "ByViewList" ? "RevitExport" : $"RevitExport_{activeView.Name}";

            // Generate unique file path in the specified directory
            string filePath = ToolsHelper.GenerateUniqueFilePath(m_directoryPath, baseName, "pdf");
            // PDFExportOptions.FileName takes the name without its extension. The full filePath is
            // kept for the messages and the foreground existence check. In CurrentView mode the
            // base name carries the active view's name, for example "RevitExport_Level 1".
            string fileNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(filePath);

            // Configure PDF export options
            Autodesk.Revit.DB.PDFExportOptions options = new Autodesk.Revit.DB.PDFExportOptions
            {
                FileName = fileNameWithoutExtension,
                Combine = true, // Combine all views into one PDF
                RasterQuality = Autodesk.Revit.DB.RasterQualityType.High,
                PaperFormat = Autodesk.Revit.DB.ExportPaperFormat.Default,
                ZoomType = Autodesk.Revit.DB.ZoomType.FitToPage,
                OriginOffsetX = 0.0,
                OriginOffsetY = 0.0,
                HideCropBoundaries = true,
                HideReferencePlane = true,
                HideScopeBoxes = true,
                HideUnreferencedViewTags = true,
                MaskCoincidentLines = false
            };

            // Create directory if it doesn't exist
            ToolsHelper.CreateDirectory(m_directoryPath);

            // Perform export
            bool exportResult;
            try
            {
                options.SetExportInBackground(m_exportInBackground);
                // The directory is created just before the export. Combine = true in the options
                // makes all views land in the single file named above.
                exportResult = doc.Export(m_directoryPath, printableViews, options);

                if (!exportResult)
                {
                    // This exception is caught by the handler below and wrapped again as an
                    // McpException, so its diagnostic text reaches the caller after "PDF export
                    // failed: ".
                    throw new Exception($"PDF export failed - Revit API returned false. " +
                        $"Mode: {m_exportMode}, Views: {printableViews.Count}, Directory: {m_directoryPath}, " +
                        $"FileName: {options.FileName}, Combine: {options.Combine}");
                }
            }
            catch (Exception ex)
            {
                // Every export error, including any thrown by Revit, becomes an McpException that
                // carries the mode, the number of views and the directory.
                throw new McpException($"PDF export failed: {ex.Message}\n" +
                    $"Mode: {m_exportMode}, Views attempted: {printableViews.Count}, Directory: {m_directoryPath}");
            }

            // Create success message
            string viewsDescription = m_exportMode == "ByViewList"
                ? $"{printableViews.Count} views"
                : $"view '{activeView.Name}' (Id: {activeView.Id.Value})";

            // Handle background vs. foreground export results
            if (m_exportInBackground)
            {
                // Background exports: Don't validate file existence (completes later)
                string successMessage = $"SUCCESS: PDF export started in background for {viewsDescription} using '{m_exportMode}' mode.\n" +
                    $"File will be saved to: {filePath}";

                // In background mode only the intended path is reported, because the file may not
                // exist yet when this returns.
                Dictionary<string, object> backgroundResult = new Dictionary<string, object>
                {
                    { "result", successMessage }
                };
                return backgroundResult;
            }
            else
            {
                // Foreground exports: Validate file existence (completes immediately)
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(filePath);
                // A foreground export that returned true but left no file at the expected path is
                // still reported as a failure.
                if (!fileInfo.Exists)
                {
                    throw new McpException("PDF export completed but file was not found at expected location: " + filePath);
                }

                // The creation time is shown in local time, to the second.
                string successMessage = $"SUCCESS: Exported {viewsDescription} to PDF using '{m_exportMode}' mode.\n" +
                    $"File: {filePath}\n" +
                    $"Size: {fileInfo.Length} bytes\n" +
                    $"Created: {fileInfo.CreationTime:yyyy-MM-dd HH:mm:ss}";

                Dictionary<string, object> result = new Dictionary<string, object>
                {
                    { "result", successMessage }
                };
                return result;
            }
        }
    }
}
