/*
 * Exports printable Revit views to image files in one of three modes: a given list of view ids,
 * the active view, or the visible region of the active view. The entry method normalizes and
 * validates the mode, ids, directory and format, stores them in fields and calls ProcessRequest.
 * Execute reads those fields, so they must be set first. Execute gathers the views, builds one
 * ImageExportOptions object, and takes a snapshot of the matching files already in the target
 * directory. After exporting, it reports every matching file that appeared since the snapshot,
 * with their count and total size.
 */
using Autodesk.Assistant.Tools.Core;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace Autodesk.Assistant.Tools.Tools.Interoperability
{
    /// <summary>
    /// Tool for exporting printable views to image files (PNG, JPG, BMP, TIFF).
    /// </summary>
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class ExportViewsToImageTool : ToolBase
    {
        private long[] m_elementIds;
        private string m_directoryPath;
        private string m_imageFormat;
        private string m_exportMode;

        public override string ToolName => "exportViewsToImage";

        /// <summary>
        /// Export printable views to image files (PNG, JPG, BMP, TIFF).
        /// </summary>
        [McpServerTool(Name = "exportViewsToImage", Title = "Export Views to Image", ReadOnly = true)]
        [Description("Export printable views to image files (PNG, JPG, BMP, TIFF).")]
        public Dictionary<string, object> exportViewsToImage(
            [Description("The views ids to export. Required for 'ByViewList' mode, ignored for other modes.")] long[] elementIds = null,
            [Description("The fully qualified directory path where the image files will be saved. Filenames auto-generated. If not provided, saves to user's Documents folder.")] string directoryPath = null,
            [Description("Image format: PNG, JPG, BMP, TIFF. Default is PNG.")] string imageFormat = "PNG",
            [Description("Export mode: 'ByViewList' (export list of views by IDs, default), 'CurrentView' (export current active view), 'VisibleRegion' (export visible portion of current window as user sees it on screen). Default is 'ByViewList'.")] string exportMode = "ByViewList")
        {
            // Use default if exportMode is not provided or empty
            if (string.IsNullOrWhiteSpace(exportMode))
            {
                // A blank or missing mode falls back to the documented default rather than
                // failing.
                exportMode = "ByViewList";
            }

            // Trim whitespace for validation
            exportMode = exportMode.Trim();

            // Validate export mode first before any other validation
            if (exportMode != "ByViewList" && exportMode != "CurrentView" && exportMode != "VisibleRegion")
            {
                // The comparison is case-sensitive after trimming, so " CurrentView " passes but
                // "currentview" is rejected.
                return HandleError($"Invalid export mode: '{exportMode}'. Supported modes are: 'ByViewList', 'CurrentView', 'VisibleRegion'.");
            }

            if (exportMode == "ByViewList")
            {
                // Only ByViewList needs ids. In the other two modes a null or empty array is
                // accepted and never read.
                if (elementIds == null || elementIds.Length == 0)
                {
                    return HandleError("Element IDs array cannot be null or empty for 'ByViewList' mode.");
                }
            }

            // Validate directory path
            if (string.IsNullOrWhiteSpace(directoryPath))
            {
                // With no directory given, the user's Documents folder is used and no sanitizing
                // is applied.
                directoryPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            }
            else
            {
                try
                {
                    directoryPath = ToolsHelper.SanitizeDirectoryPath(directoryPath);
                }
                catch (Exception ex)
                {
                    return HandleError(ex.Message);
                }
            }

            // Validate image format
            string[] supportedFormats = { "PNG", "JPG", "JPEG", "BMP", "TIFF", "TIF" };
            // The supported list includes the aliases JPEG and TIF, which are folded into JPG and
            // TIFF below.
            if (string.IsNullOrWhiteSpace(imageFormat))
            {
                imageFormat = "PNG"; // Default to PNG if not specified
            }

            // Upper-casing before the lookup makes the check case-insensitive. For example, "jpeg"
            // becomes "JPEG", passes the check, and is then mapped to "JPG".
            imageFormat = imageFormat.ToUpperInvariant();
            if (!supportedFormats.Contains(imageFormat))
            {
                return HandleError($"Invalid image format '{imageFormat}'. Supported formats: {string.Join(", ", supportedFormats)}");
            }

            // Normalize format names - all JPEG variants use JPG, all TIFF variants use TIFF
            if (imageFormat == "JPEG")
            {
                imageFormat = "JPG";
            }
            if (imageFormat == "TIF")
            {
                imageFormat = "TIFF";
            }

            // After normalization, m_imageFormat is one of PNG, JPG, BMP or TIFF. Both the format
            // switch in Execute and the file-name pattern depend on that.
            m_elementIds = elementIds;
            m_directoryPath = directoryPath;
            m_imageFormat = imageFormat;
            m_exportMode = exportMode; // Already normalized when checking

            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;
                // Read once and reused by the CurrentView and VisibleRegion branches and by the
                // final result message.
                View activeView = doc.ActiveView;

                // Determine which views to export
                List<View> viewsToExport = new List<View>();

                switch (m_exportMode)
                {
                    case "ByViewList":
                        // Get views from element IDs
                        foreach (long elementId in m_elementIds)
                        {
                            // Ids that don't resolve, aren't views, or can't be printed are
                            // skipped silently. The list is an error only when every id was
                            // skipped.
                            Element element = doc.GetElement(new ElementId(elementId));
                            if (element != null && element is View view && view.CanBePrinted)
                            {
                                viewsToExport.Add(view);
                            }
                        }
                        if (viewsToExport.Count == 0)
                        {
                            throw new Exception("No valid printable views found in the provided list.");
                        }
                        break;

                    case "CurrentView":
                        // Export only the active view
                        if (activeView == null)
                        {
                            throw new Exception("No active view is currently open.");
                        }
                        if (!activeView.CanBePrinted)
                        {
                            // The message carries the view name and id so the caller can tell
                            // which active view was refused.
                            throw new Exception($"Active view '{activeView.Name}' (ID: {activeView.Id.Value}) cannot be printed/exported to image.");
                        }
                        viewsToExport.Add(activeView);
                        break;

                    case "VisibleRegion":
                        // Export visible region of current view
                        if (activeView == null)
                        {
                            throw new Exception("No active view is currently open.");
                        }
                        if (!activeView.CanBePrinted)
                        {
                            throw new Exception($"Active view '{activeView.Name}' (ID: {activeView.Id.Value}) cannot be printed/exported to image.");
                        }
                        // The checks are the same as in CurrentView. The modes differ only in the
                        // ExportRange and file naming set below.
                        viewsToExport.Add(activeView);
                        break;

                    default:
                        // Entry validation admits only the three modes above, so this branch is
                        // reached only if the field was set some other way.
                        throw new Exception($"Unsupported export mode: '{m_exportMode}'");
                }

                // Set up image export options
                ImageExportOptions imageOptions = new ImageExportOptions
                {
                    PixelSize = 1920, // High resolution for quality
                    ImageResolution = ImageResolution.DPI_300, // High resolution DPI setting for quality
                    ZoomType = ZoomFitType.FitToPage // Fit view to image area
                };

                // Configure export mode
                if (m_exportMode == "VisibleRegion")
                {
                    // For visible region, export only the visible portion as seen in current window
                    imageOptions.ExportRange = ExportRange.VisibleRegionOfCurrentView;
                }
                else
                {
                    // For CurrentView and ByViewList, use SetOfViews export range
                    imageOptions.ExportRange = ExportRange.SetOfViews;
                }

                // Set file format based on selection
                switch (m_imageFormat)
                {
                    case "PNG":
                        // Both the hidden-line/wireframe file type and the shaded-view file type
                        // are set to the same format, so the chosen format applies whatever the
                        // view's visual style.
                        imageOptions.HLRandWFViewsFileType = ImageFileType.PNG;
                        imageOptions.ShadowViewsFileType = ImageFileType.PNG;
                        break;
                    case "JPG":
                        // JPG requests are written with the lossless JPEG file type.
                        imageOptions.HLRandWFViewsFileType = ImageFileType.JPEGLossless;
                        imageOptions.ShadowViewsFileType = ImageFileType.JPEGLossless;
                        break;
                    case "BMP":
                        imageOptions.HLRandWFViewsFileType = ImageFileType.BMP;
                        imageOptions.ShadowViewsFileType = ImageFileType.BMP;
                        break;
                    case "TIFF":
                        imageOptions.HLRandWFViewsFileType = ImageFileType.TIFF;
                        imageOptions.ShadowViewsFileType = ImageFileType.TIFF;
                        break;
                    default:
                        // After normalization no other value reaches this point; PNG is used as
                        // the fallback.
                        imageOptions.HLRandWFViewsFileType = ImageFileType.PNG;
                        imageOptions.ShadowViewsFileType = ImageFileType.PNG;
                        break;
                }

                // The directory must exist before the snapshot below, because Directory.GetFiles
                // throws on a missing directory.
                ToolsHelper.CreateDirectory(m_directoryPath);

                // Track existing files before export to identify new files created by Revit
                string fileExtension = $"Export_*.{m_imageFormat.ToLowerInvariant()}";
                // Snapshot of files matching the pattern; for example, TIFF gives "Export_*.tiff".
                // Only files missing from this set are reported later, so earlier exports in the
                // same directory are not counted again.
                HashSet<string> existingFiles = new HashSet<string>(Directory.GetFiles(m_directoryPath, fileExtension));

                // Export the views
                List<string> exportedFiles = new List<string>();

                if (m_exportMode == "VisibleRegion")
                {
                    // For VisibleRegion, we don't set views or sheets - use the whole document
                    string baseFileName = $"Export_VisibleRegion_{DateTime.Now:yyyyMMdd_HHmmss}";
                    // FilePath is a base name without an extension. The timestamp has one-second
                    // resolution.
                    imageOptions.FilePath = Path.Combine(m_directoryPath, baseFileName);

                    // Export visible region
                    try
                    {
                        // No views are set for this mode; the VisibleRegionOfCurrentView range
                        // chosen above decides what is captured.
                        doc.ExportImage(imageOptions);
                    }
                    catch (Exception ex)
                    {
                        // Wrapped and rethrown, so the outer catch turns it into an error result.
                        throw new Exception($"Failed to export visible region: {ex.Message}");
                    }
                }
                else
                {
                    // For CurrentView and ByViewList, export each view individually
                    for (int i = 0; i < viewsToExport.Count; i++)
                    {
                        View view = viewsToExport[i];

                        // Generate file name
                        string baseFileName;
                        if (m_exportMode == "ByViewList")
                        {
                            // List exports share the "Export_" prefix with a second-resolution
                            // timestamp, so views exported within the same second get the same
                            // base name. The directory diff below picks up whatever file names
                            // result.
                            baseFileName = $"Export_{DateTime.Now:yyyyMMdd_HHmmss}";
                        }
                        else // CurrentView
                        {
                            baseFileName = $"Export_Current_{DateTime.Now:yyyyMMdd_HHmmss}";
                        }

                        // Set the view to export (only one at a time to ensure separate files)
                        List<ElementId> viewIds = new List<ElementId> { view.Id };
                        // Exactly one id is set per call so that each view produces its own
                        // export. The options object is reused, and its view set is replaced on
                        // every iteration.
                        imageOptions.SetViewsAndSheets(viewIds);
                        imageOptions.FilePath = Path.Combine(m_directoryPath, baseFileName);

                        // Export this view
                        try
                        {
                            // A failing view is swallowed and simply adds no new file. Only a
                            // total of zero new files raises an error.
                            doc.ExportImage(imageOptions);
                        }
                        catch
                        {
                            // If individual export fails, try to continue with others
                        }
                    }
                }

                // Find all newly created files (Revit may add suffixes like _1, _2, etc.)
                string[] allImageFiles = Directory.GetFiles(m_directoryPath, fileExtension);
                // New files are the matching files now present minus the snapshot. For example,
                // before {Export_A.png} and after {Export_A.png, Export_B.png} gives
                // [Export_B.png].
                List<string> newFiles = allImageFiles
                    .Where(f => !existingFiles.Contains(f))
                    .ToList();

                exportedFiles.AddRange(newFiles);

                // If no new files found, throw an error
                if (exportedFiles.Count == 0)
                {
                    // This also covers the case where every per-view export in the loop failed
                    // silently.
                    throw new Exception("No images were successfully exported.");
                }

                // Calculate total size
                long totalSize = exportedFiles.Sum(file => new FileInfo(file).Length);

                // Create result message
                string exportInfo = m_exportMode == "ByViewList"
                    ? $"{exportedFiles.Count} view(s)"
                    : $"view '{activeView.Name}' (ID: {activeView.Id.Value})";

                string visibleRegionNote = m_exportMode == "VisibleRegion" ? " (visible portion of current window as seen on screen)" : "";

                string result = $"SUCCESS: Exported {exportInfo} to {m_imageFormat} image file(s) using '{m_exportMode}' mode{visibleRegionNote}.\n" +
                               $"Directory: {m_directoryPath}\n" +
                               $"Format: {m_imageFormat}\n" +
                               $"Files: {exportedFiles.Count}\n" +
                               $"Total size: {totalSize} bytes\n" +
                               $"Created: {DateTime.Now:yyyy-MM-dd HH:mm:ss}\n\n" +
                               "Exported files:\n" + string.Join("\n", exportedFiles.Select(f => $"- {Path.GetFileName(f)}"));

                // The whole report is returned as one string under the "Result" key.
                return new Dictionary<string, object> { { "Result", result } };
            }
            catch (Exception ex)
            {
                return HandleError("An error occurred: " + ex.Message);
            }
        }
    }
}
