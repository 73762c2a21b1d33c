/*
 * Exports Revit views as one combined PDF file, either from a caller-supplied list of views or
 * from the active view. The MCP entry method normalises and checks the mode, requires IDs only for
 * the list mode, settles the output directory and stores everything in fields for Execute. Execute
 * collects printable view IDs, picks a unique file name through ToolsHelper, configures
 * PDFExportOptions and calls Document.Export. In background mode it returns once the export has
 * started; in foreground mode it confirms the file exists and reports its size and creation time.
 * Exceptions thrown anywhere in Execute become an error response in the outer catch.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;

namespace Autodesk.Assistant.Tools.Tools.Interoperability
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class ExportViewsToPdfTool : ToolBase
    {
        /// <summary>
        /// These fields hold the normalised request that Execute reads; m_directoryPath is already
        /// defaulted or sanitized by the time it is stored.
        /// </summary>
        private long[] m_elementIds;
        private string m_directoryPath;
        private string m_exportMode;
        private bool m_exportInBackground;

        #region Parent Class Properties

        public override string ToolName => "exportViewsToPdf";

        #endregion

        #region Public Methods

        /// <summary>
        /// Every argument is optional, but the default mode is ByViewList, which needs IDs, so a
        /// call with no arguments is rejected.
        /// </summary>
        [McpServerTool(Name = "exportViewsToPdf", Title = "Export Views to PDF", ReadOnly = true)]
        [Description("Export printable views to a merged PDF file.")]
        public Dictionary<string, object> exportViewsToPdf(
            [Description("The views ids to export. Required for 'ByViewList' mode, ignored for other modes.")]
            long[] elementIds = null,
            [Description("The fully qualified directory path where the PDF file will be saved. Filename auto-generated. If not provided, saves to user's Documents folder.")]
            string directoryPath = null,
            [Description("Export mode: 'ByViewList' (export list of views by IDs, default), 'CurrentView' (export current active view). Default is 'ByViewList'.")]
            string exportMode = "ByViewList",
            [Description("Export in background mode. If true (default), export runs in background without blocking UI. If false, export runs in foreground.")]
            bool exportInBackground = true)
        {
            // Validate export mode
            if (string.IsNullOrWhiteSpace(exportMode))
            {
                // A blank or whitespace-only mode falls back to ByViewList before it is checked.
                exportMode = "ByViewList";
            }

            // The mode is trimmed but compared case-sensitively, so " CurrentView " is accepted
            // while "currentview" is rejected.
            exportMode = exportMode.Trim();
            if (exportMode != "ByViewList" && exportMode != "CurrentView")
            {
                return HandleError($"Invalid export mode: '{exportMode}'. Supported modes are: 'ByViewList', 'CurrentView'.");
            }

            // In ByViewList mode, require valid element IDs
            if (exportMode == "ByViewList")
            {
                // In CurrentView mode any supplied IDs are stored but never read.
                if (elementIds == null || elementIds.Length == 0)
                {
                    return HandleError("Element IDs array cannot be null or empty for 'ByViewList' mode.");
                }
            }

            // Handle directory path - use provided path or default to Documents folder
            if (string.IsNullOrWhiteSpace(directoryPath))
            {
                directoryPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            }
            else
            {
                // Sanitize directory path to prevent path traversal
                try
                {
                    // The sanitizer reports a rejected path by throwing, and its message is
                    // returned as is, without the "An error occurred" prefix that Execute adds.
                    directoryPath = ToolsHelper.SanitizeDirectoryPath(directoryPath);
                }
                catch (Exception ex)
                {
                    return HandleError(ex.Message);
                }
            }

            m_elementIds = elementIds;
            m_directoryPath = directoryPath;
            m_exportMode = exportMode;
            m_exportInBackground = exportInBackground;
            return ProcessRequest();
        }

        #endregion

        #region Parent Class Methods

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;
                // The active view is read in both modes, but only CurrentView mode requires it to
                // be non-null and uses its name.
                View activeView = doc.ActiveView;

                // Prepare view list based on export mode
                List<ElementId> viewIds = new List<ElementId>();

                switch (m_exportMode)
                {
                    case "ByViewList":
                        // Use the provided elementIds
                        foreach (long id in m_elementIds)
                        {
                            Element element = doc.GetElement(new ElementId(id));
                            // IDs that are not views or cannot be printed are skipped without any
                            // report. For example, 5 IDs of which 2 are printable views export 2
                            // views, and the message says "2 views".
                            if (element is View view && view.CanBePrinted)
                            {
                                viewIds.Add(element.Id);
                            }
                        }

                        if (viewIds.Count == 0)
                        {
                            // This throw skips the export and is turned into an error response by
                            // the outer catch.
                            throw new Exception("No valid printable views found in the provided list.");
                        }
                        break;

                    case "CurrentView":
                        // Use only the active view
                        if (activeView == null)
                        {
                            throw new Exception("No active view is currently open.");
                        }

                        if (!activeView.CanBePrinted)
                        {
                            throw new Exception($"Active view '{activeView.Name}' (ID: {activeView.Id.Value}) cannot be printed/exported to PDF.");
                        }

                        viewIds.Add(activeView.Id);
                        break;

                    default:
                        throw new Exception($"Unsupported export mode: '{m_exportMode}'");
                }

                // Generate unique PDF filename
                var fileNameWithoutExt = m_exportMode == "ByViewList"
                    ? "RevitExport"
                    : $"RevitExport_{activeView.Name}";

                // The base name is "RevitExport" or "RevitExport_" plus the active view name. Only
                // the returned path's name without extension goes into FileName, and Export writes
                // into m_directoryPath. The success messages and the foreground existence check
                // both rely on that output landing at uniquePdfPath.
                var uniquePdfPath = ToolsHelper.GenerateUniqueFilePath(m_directoryPath, fileNameWithoutExt, "pdf");
                var pdfFileName = Path.GetFileNameWithoutExtension(uniquePdfPath);

                // Configure PDF export options for high quality output
                PDFExportOptions exportOptions = new PDFExportOptions
                {
                    // Basic settings
                    FileName = pdfFileName,
                    Combine = true,  // Combine all views into one PDF

                    // High quality settings
                    RasterQuality = RasterQualityType.High,  // High quality (300 DPI)
                    PaperFormat = ExportPaperFormat.Default,  // A4 paper size
                    ZoomType = ZoomType.FitToPage,  // Fit content to page

                    // Position and size
                    OriginOffsetX = 0,  // No offset
                    OriginOffsetY = 0,  // No offset

                    // Display options
                    HideCropBoundaries = true,  // Hide crop regions
                    HideReferencePlane = true,  // Hide reference planes
                    HideScopeBoxes = true,  // Hide scope boxes
                    HideUnreferencedViewTags = true,  // Hide unreferenced view tags

                    // Advanced options
                    MaskCoincidentLines = false  // Don't mask coincident lines (preserve detail)
                };

                // Ensure output directory exists
                ToolsHelper.CreateDirectory(m_directoryPath);

                // Export PDF with error handling
                try
                {
                    // This flag is set right before the export, and it is why the background
                    // branch below does not look for the file.
                    exportOptions.SetExportInBackground(m_exportInBackground);

                    // A false return is turned into an exception, so a false result and an API
                    // exception both leave through the catch below.
                    bool exportResult = doc.Export(m_directoryPath, viewIds, exportOptions);

                    if (!exportResult)
                    {
                        throw new Exception($"PDF export failed - Revit API returned false. " +
                            $"Mode: {m_exportMode}, Views: {viewIds.Count}, Directory: {m_directoryPath}, " +
                            $"FileName: {exportOptions.FileName}, Combine: {exportOptions.Combine}");
                    }
                }
                catch (Exception exportEx)
                {
                    // Wrapping nests the messages: a false return reaches the caller as "An error
                    // occurred: PDF export failed: PDF export failed - Revit API returned false.
                    // ..." followed by mode, view count and directory.
                    throw new Exception($"PDF export failed: {exportEx.Message}\n" +
                        $"Mode: {m_exportMode}, Views attempted: {viewIds.Count}, Directory: {m_directoryPath}");
                }

                // Build success message
                string resultDescription = m_exportMode == "ByViewList"
                    ? $"{viewIds.Count} views"
                    : $"view '{activeView.Name}' (ID: {activeView.Id.Value})";

                // For background export, just return the success message without waiting for file
                if (m_exportInBackground)
                {
                    // Only the expected path is reported, because the file may not exist yet when
                    // this returns.
                    string successMessage =
                        $"SUCCESS: PDF export started in background for {resultDescription} using '{m_exportMode}' mode.\n" +
                        $"File will be saved to: {uniquePdfPath}";

                    var responseBackground = new Dictionary<string, object>
                    {
                        { "Result", successMessage }
                    };

                    return responseBackground;
                }

                // For foreground export, verify file was created
                FileInfo pdfFile = new FileInfo(uniquePdfPath);
                // In foreground mode a missing file is treated as failure even though Export
                // returned true.
                if (!pdfFile.Exists)
                {
                    throw new Exception("PDF export completed but file was not found at expected location: " + uniquePdfPath);
                }

                // The size comes from FileInfo in bytes, and the creation time is formatted as
                // year-month-day hours:minutes:seconds.
                string successMsg =
                    $"SUCCESS: Exported {resultDescription} to PDF using '{m_exportMode}' mode.\n" +
                    $"File: {uniquePdfPath}\n" +
                    $"Size: {pdfFile.Length} bytes\n" +
                    $"Created: {pdfFile.CreationTime:yyyy-MM-dd HH:mm:ss}";

                // Both the success paths use the key "Result", not the "outcome" key used by the
                // parameter tools.
                var response = new Dictionary<string, object>
                {
                    { "Result", successMsg }
                };

                return response;
            }
            catch (Exception ex)
            {
                return HandleError("An error occurred: " + ex.Message);
            }
        }

        #endregion
    }
}
