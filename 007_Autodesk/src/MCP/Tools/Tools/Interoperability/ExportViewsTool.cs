/*
 * Exports Revit views to image, PDF or CSV files and reports the outcome for each view. The public
 * tool method validates its arguments, stores them in instance fields and then calls
 * ProcessRequest. Execute later reads those fields, so they must be filled before it runs. Execute
 * builds the list of exportable views, creates the target directory and exports one view at a
 * time. Each failure is recorded on an ExportViewsStatusTracker instead of stopping the run, and
 * the tracker writes its summary into the returned dictionary.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using System.ComponentModel;
using Autodesk.MCP.Tools.Tools.Interoperability;

namespace Autodesk.MCP.Tools.Tools.Interoperability;

public static class FileFormatExtensions
{
    /// <summary>
    /// Maps a format to its file extension without a leading dot; TIFF maps to the three-letter
    /// "tif". Any value not listed throws McpException. In this file only the CSV naming path calls
    /// it.
    /// </summary>
    public static string GetExtension(this FileFormat format)
    {
        return format switch
        {
            FileFormat.PNG => "png",
            FileFormat.JPG => "jpg",
            FileFormat.BMP => "bmp",
            FileFormat.TIFF => "tif",
            FileFormat.CSV => "csv",
            FileFormat.PDF => "pdf",
            _ => throw new McpException($"Unknown file format: '{format}'.")
        };
    }
}

/// <summary>
/// Collects the outcome of one export run: a list of "View Id N: fileName" entries for successes,
/// with errors delegated to the base tracker under the same "View Id N" label.
/// </summary>
internal class ExportViewsStatusTracker : StatusTracker
{
    private string m_directoryPath;
    private FileFormat m_fileFormat;
    private readonly List<string> m_results;

    public ExportViewsStatusTracker(string m_directoryPath, FileFormat m_fileFormat)
    {
        this.m_directoryPath = m_directoryPath;
        this.m_fileFormat = m_fileFormat;
        m_results = new List<string>();
    }

    /// <summary>
    /// Counts a success toward both the requested and the success totals. For example, view 10021
    /// written as Export_x.png adds the entry "View Id 10021: Export_x.png".
    /// </summary>
    internal void recordResult(string result, ElementId viewId)
    {
        m_requestedCount++;
        m_successCount++;
        m_results.Add(viewIdStr(viewId.Value) + ": " + result);
    }

    internal void recordError(string result, ElementId viewId)
    {
        // Only converts the ElementId into the shared "View Id N" label; counting and storage of
        // errors are left to the base class.
        base.recordError(result, viewIdStr(viewId.Value));
    }

    private static string viewIdStr(long elementId)
    {
        return $"View Id {elementId}";
    }

    protected override string getOutcomeString()
    {
        // With two recordResult calls and nothing else, this reads "Exported 2 out of 2 views to
        // PNG file(s) in '<dir>' directory."
        return $"Exported {m_successCount} out of {m_requestedCount} views to {m_fileFormat} file(s) in '{m_directoryPath}' directory.";
    }

    protected override object getResults()
    {
        return m_results;
    }
}

[McpServerToolType]
[RevitMCPTool(ForPrivateServer = true, ForPublicServer = true)]
public class ExportViewsTool : ToolBase
{
    /// <summary>
    /// Request state carried from exportViews to Execute and its helpers; a new call to exportViews
    /// overwrites it.
    /// </summary>
    private string m_directoryPath;
    private FileFormat m_fileFormat;
    private ViewExportMode m_exportMode;
    private long[] m_viewIds;

    public override string ToolName => "export_views";

    [McpServerTool(
        Name = "export_views",
        Title = "Export Views",
        ReadOnly = true
    )]
    [Description("Exports printable views or the visible region to image files (PNG, JPG, BMP, TIFF). Exports printable views to separate PDF files. Exports schedule views to CSV. Note: All given files are exported to the same file format. Example of a simple prompt to call the tool: Export views with Ids 10021, 10022 and 10023 to .jpg files and save it in folder C:/my/file/path.")]
    public Dictionary<string, object> exportViews(
        [Description("(optional) Export mode: 'ByViewList' (export list of views by Ids), 'CurrentView' (export current active view), 'VisibleRegion' (export visible portion of current window as user sees it on screen). Default is 'ByViewList'.")]
        ViewExportMode exportMode = ViewExportMode.ByViewList,

        [Description("(optional) Ids of the views to export. Required for 'ByViewList' mode, ignored for other modes.")]
        long[] viewIds = null,

        [Description("(optional) The fully qualified directory path where the exported files will be saved. If not provided, saves to user's Documents folder. Filenames are auto-generated.")]
        string directoryPath = null,

        [Description("(optional) File format: PNG, JPG, BMP, TIFF, CSV, PDF. Default is PNG.")]
        FileFormat fileFormat = FileFormat.PNG)
    {
        // Enum.IsDefined rejects numeric values that fall outside the enum, which would otherwise
        // pass the parameter type check, before any Revit work starts.
        if (!Enum.IsDefined(typeof(FileFormat), fileFormat))
        {
            throw new McpException($"Invalid file format specified: '{fileFormat}'.");
        }
        if (!Enum.IsDefined(typeof(ViewExportMode), exportMode))
        {
            throw new McpException($"Invalid export mode specified: '{exportMode}'.");
        }
        if (exportMode == ViewExportMode.ByViewList)
        {
            // Only ByViewList needs Ids; the other modes take the active view and ignore viewIds.
            if (viewIds == null || viewIds.Length == 0)
            {
                throw new McpException("Element Ids array cannot be null or empty for 'ByViewList' mode.");
            }
        }
        bool visibleRegion = exportMode == ViewExportMode.VisibleRegion;
        // VisibleRegion is handled only through image export, so the PDF and CSV paths are
        // rejected here rather than failing per view.
        if (visibleRegion && (fileFormat == FileFormat.PDF || fileFormat == FileFormat.CSV))
        {
            throw new McpException($"'VisibleRegion' mode is not supported for {fileFormat} export.");
        }
        // A null, empty or whitespace-only path falls back to the user's Documents folder; any
        // other path goes through the shared sanitizer first.
        if (string.IsNullOrWhiteSpace(directoryPath))
        {
            directoryPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        }
        else
        {
            directoryPath = ToolsHelper.SanitizeDirectoryPath(directoryPath);
        }

        m_viewIds = viewIds;
        m_directoryPath = directoryPath;
        m_fileFormat = fileFormat;
        m_exportMode = exportMode;
        return ProcessRequest();
    }

    public override Dictionary<string, object> Execute(UIApplication uiApp)
    {
        var doc = uiApp.ActiveUIDocument.Document;
        // The directory and format passed here are used only to build the summary sentence.
        var statusTracker = new ExportViewsStatusTracker(m_directoryPath, m_fileFormat);
        //Errors that occur will be recorded to the tracker and the tool will continue to execute.
        var viewsToExport = ComputeValidViews(doc, statusTracker);
        // The directory must exist before ExportOneViewAndCheck calls Directory.GetFiles, which
        // throws DirectoryNotFoundException for a missing directory.
        ToolsHelper.CreateDirectory(m_directoryPath);
        foreach (var view in viewsToExport)
        {
            ExportOneViewAndCheck(doc, view, statusTracker);
        }
        var outcome = new Dictionary<string, object>();
        statusTracker.addResults(outcome, 5);
        return outcome;
    }

    /* Returns true upon successful export, false upon error. */
    private bool ExportOneViewAndCheck(Document doc, View view, ExportViewsStatusTracker statusTracker)
    {
        // For CSV this is the full file name with extension; for image and PDF it is a prefix that
        // the export completes.
        var fullOrPartialFileName = GetFullOrPartialFileName(view);
        // The trailing wildcard matches whatever the export appends after the prefix, so the
        // written file can be found without knowing its exact name.
        var wildcardSearchString = fullOrPartialFileName + "*";

        // Get all files in the directory before export
        var filesBefore = new HashSet<string>(
            Directory.GetFiles(m_directoryPath, wildcardSearchString)
        );

        try
        {
            if (m_fileFormat == FileFormat.PDF)
            {
                var pdfExportOptions = ComputePdfExportOptions(fullOrPartialFileName);
                var success = doc.Export(m_directoryPath, [view.Id], pdfExportOptions);
                // A false return is turned into an exception so it reaches the same catch and is
                // recorded like any other failure.
                if (!success)
                {
                    throw new Exception("Revit API returned false.");
                }
            }
            else if (m_fileFormat == FileFormat.CSV)
            {
                var schedule = view as ViewSchedule;
                // ComputeValidViews lets a printable non-schedule view through for CSV; in that
                // case the export throws here and the view is recorded as failed.
                if (schedule == null)
                {
                    throw new Exception("Schedule can't be null here");
                }
                var csvOptions = new ViewScheduleExportOptions
                {
                    FieldDelimiter = ","
                };
                schedule.Export(m_directoryPath, fullOrPartialFileName, csvOptions);
            }
            else
            {
                var imageExportOptions = ComputeImageExportOptions(fullOrPartialFileName, view.Id);
                doc.ExportImage(imageExportOptions);
            }
        }
        catch (Exception e)
        {
            // A failed export returns before the directory is scanned again, so it is never also
            // reported as "file was not created".
            statusTracker.recordError($"Failed to export: " + e.Message, view.Id);
            return false;
        }

        // Get all files in the directory after export
        var filesAfter = Directory.GetFiles(m_directoryPath, wildcardSearchString);

        // Find the newly added file(s)
        var newFiles = filesAfter.Where(f => !filesBefore.Contains(f)).ToList();

        // Record the name of the newly added file (should be exactly one)
        if (newFiles.Count == 0)
        {
            statusTracker.recordError($"Failed to export: file was not created", view.Id);
            return false;
        }

        // When several new files match, only the first name returned by Directory.GetFiles is
        // recorded.
        var newFileName = Path.GetFileName(newFiles.First());
        statusTracker.recordResult(newFileName, view.Id);
        return true;
    }

    private List<View> ComputeValidViews(Document doc, ExportViewsStatusTracker statusTracker)
    {
        var activeView = doc.ActiveView;
        // Yields the Ids to check: the requested list for ByViewList, or only the active view's Id
        // for the other two modes. With no active view the list is empty and nothing is exported.
        var viewIdsForConsideration = m_exportMode switch
        {
            // Assume array cannot be empty because a check occurs earlier
            ViewExportMode.ByViewList => m_viewIds ?? [],
            ViewExportMode.CurrentView or ViewExportMode.VisibleRegion => activeView != null
                ? [activeView.Id.Value]
                : Array.Empty<long>(),
            _ => throw new McpException($"Unsupported export mode: '{m_exportMode}'.")
        };

        if (m_exportMode == ViewExportMode.CurrentView || m_exportMode == ViewExportMode.VisibleRegion)
        {
            // If there is no active view, record error
            if (activeView == null)
            {
                // The empty label is used because there is no view Id to report.
                statusTracker.recordError("No active view", "");
            }
        }

        var validViews = new List<View>();
        foreach (var viewIdInt in viewIdsForConsideration)
        {
            var elementId = new ElementId(viewIdInt);
            var element = doc.GetElement(elementId);
            // Both an Id that resolves to nothing and an element that is not a View land here.
            if (element is not View v)
            {
                statusTracker.recordError("Not a valid view. " + StatusTracker.getViewInstructions(), elementId);
            }
            else
            {
                // For non-CSV formats a schedule goes through the same CanBePrinted test as any
                // view; isSchedule only selects the message when that test fails.
                if (!ViewIsValidForFormat(v, out bool isSchedule))
                {
                    string err;
                    if (isSchedule)
                    {
                        err = "Schedules can only be exported to CSV. ";
                    }
                    else
                    {
                        err = "Not a printable view. " + StatusTracker.getViewInstructions();
                    }
                    statusTracker.recordError(err, v.Id);
                }
                else
                {
                    validViews.Add(v);
                }
            }
        }
        return validViews;
    }

    /// <summary>
    /// Builds a name from the mode prefix and a timestamp. For example, a VisibleRegion PNG export
    /// of floor plan "Level 1" gives "Export_VisibleRegion_&lt;stamp&gt; - FloorPlan - Level 1",
    /// and a CSV export of schedule "Doors" gives "Export_&lt;stamp&gt; - Schedule - Doors.csv".
    /// </summary>
    private string GetFullOrPartialFileName(View view)
    {
        // Start the filename
        string fileName = (m_exportMode switch
        {
            ViewExportMode.ByViewList => "Export_",
            ViewExportMode.CurrentView => "Export_Current_",
            ViewExportMode.VisibleRegion => "Export_VisibleRegion_",
            _ => "Export_"
        });
        fileName += GetTerseTimestamp();
        // Add the view type and name to the name if exporting to PDF/CSV, or if the visible region
        // is being exported.
        if (m_fileFormat == FileFormat.CSV || m_fileFormat == FileFormat.PDF ||
            m_exportMode == ViewExportMode.VisibleRegion)
        {
            // View names can contain characters that are not allowed in file names; StringUtil
            // replaces them with dashes.
            string viewName = StringUtil.ReplaceInvalidCharactersWithDash(view.Name);
            fileName = $"{fileName} - {view.ViewType} - {viewName}";
        }
        if (m_fileFormat == FileFormat.CSV)
        {
            // Only CSV gets its extension here, because ViewSchedule.Export receives this exact
            // name, while the image and PDF exports complete the name themselves.
            fileName += "." + m_fileFormat.GetExtension();
        }
        return fileName;
    }

    /// <summary>
    /// Fills ImageExportOptions for a single export call, with a fixed 1920-pixel size, 300 DPI and
    /// fit-to-page zoom. The same file type is set for both the hidden-line/wireframe and the
    /// shadow view settings.
    /// </summary>
    private ImageExportOptions ComputeImageExportOptions(string filePrefix, ElementId viewId)
    {
        var imageExportOptions = new ImageExportOptions
        {
            PixelSize = 1920,
            ImageResolution = ImageResolution.DPI_300,
            ZoomType = ZoomFitType.FitToPage,
            ExportRange = (m_exportMode == ViewExportMode.VisibleRegion) ?
                ExportRange.VisibleRegionOfCurrentView :
                ExportRange.SetOfViews
        };
        switch (m_fileFormat)
        {
            case FileFormat.PNG:
                imageExportOptions.HLRandWFViewsFileType = ImageFileType.PNG;
                imageExportOptions.ShadowViewsFileType = ImageFileType.PNG;
                break;
            case FileFormat.JPG:
                imageExportOptions.HLRandWFViewsFileType = ImageFileType.JPEGLossless;
                imageExportOptions.ShadowViewsFileType = ImageFileType.JPEGLossless;
                break;
            case FileFormat.BMP:
                imageExportOptions.HLRandWFViewsFileType = ImageFileType.BMP;
                imageExportOptions.ShadowViewsFileType = ImageFileType.BMP;
                break;
            case FileFormat.TIFF:
                imageExportOptions.HLRandWFViewsFileType = ImageFileType.TIFF;
                imageExportOptions.ShadowViewsFileType = ImageFileType.TIFF;
                break;
            case FileFormat.PDF:
            case FileFormat.CSV:
            default:
                // The caller reaches this method only for the four image formats, so these cases
                // act as a guard.
                throw new McpException($"Unsupported image file format: '{m_fileFormat}'.");
        }
        // A view list is set only for SetOfViews; a visible-region export takes what is on screen
        // in the current window.
        if (m_exportMode != ViewExportMode.VisibleRegion)
        {
            imageExportOptions.SetViewsAndSheets(new List<ElementId> { viewId });
        }
        // FilePath is the directory plus the prefix without an extension, which is why the
        // wildcard scan is needed to find the result.
        imageExportOptions.FilePath = Path.Combine(m_directoryPath, filePrefix);
        return imageExportOptions;
    }

    private PDFExportOptions ComputePdfExportOptions(string baseFileName)
    {
        // FileName has no extension. Because a single view Id is passed to Export, Combine still
        // produces one PDF per view.
        var settings = new PDFExportOptions
        {
            FileName = baseFileName,
            Combine = true, // If more than one view are requested, combine into single PDF file
            RasterQuality = RasterQualityType.High, // 300 dpi
            PaperFormat = ExportPaperFormat.Letter,
            ZoomType = ZoomType.FitToPage,
            OriginOffsetX = 0,
            OriginOffsetY = 0,
            HideCropBoundaries = true,
            HideReferencePlane = true,
            HideScopeBoxes = true,
            HideUnreferencedViewTags = true,
            MaskCoincidentLines = false
        };
        return settings;
    }

    /// <summary>
    /// Returns true for a schedule when exporting CSV, or for any view whose CanBePrinted is true.
    /// isSchedule is set in every case so the caller can choose an error message.
    /// </summary>
    private bool ViewIsValidForFormat(View view, out bool isSchedule)
    {
        isSchedule = view is ViewSchedule;
        if (m_fileFormat == FileFormat.CSV && isSchedule)
        {
            return true;
        }
        if (view.CanBePrinted)
        {
            return true;
        }
        return false;
    }

    private string GetTerseTimestamp()
    {
        // Local time at one-second resolution, for example "yyyyMMdd_HHmmss" gives an eight-digit
        // date, an underscore and six digits of time.
        return DateTime.Now.ToString("yyyyMMdd_HHmmss");
    }
}
