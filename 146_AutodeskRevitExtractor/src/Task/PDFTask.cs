/*
 * Exports each 2D view held in the context as a PDF, adds a thumbnail and, for some view types, a
 * ViewInfo.json, then records which elements appear in which view. Run first waits for the
 * property database when several processes share its generation, and aborts if that fails. Export
 * does its work inside a Revit transaction that is always rolled back. ExportPdfForViews creates
 * one PdfExportParametersProvider, passes it into each PDFExportOptions through reflection, and
 * afterwards reads its page sizes, transforms, broken views and view-to-element map. A failure for
 * one view is saved as a view error, and a status message with the view's JSON is still reported.
 */
using ExtractorToolkitInterop;
using log4net;
using Newtonsoft.Json;
using RVT2LMV;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Autodesk.ExtractorUtility;
using Autodesk.ExtractorUtility.Progress;
using Autodesk.Revit.DB;
using Autodesk.RevitExtractor.Data;

namespace Autodesk.RevitExtractor.Task
{
    internal class PDFTask : AbstractTask, IProgressReceiver
    {
        /// <summary>
        /// Result of one view export; NoError false suppresses the part-complete report but not the
        /// status message.
        /// </summary>
        private class ExportedPdf
        {
            public readonly string FilePath;
            public readonly string Json;
            public readonly bool NoError;
            public ExportedPdf(string filePath, string json, bool noError)
            {
                FilePath = filePath;
                Json = json;
                NoError = noError;
            }
        }

        private PdfExportParametersProvider _pdfParameterProvider;
        private readonly Dictionary<string, List<string>> _viewUniqId2ElemUniqIdsMap = new Dictionary<string, List<string>>();
        /// <summary>
        /// Holds the view being exported only while its loop iteration runs, for the paper-format
        /// calculation, and is reset to null afterwards.
        /// </summary>
        private View mCurrentView;
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// A 4x4 identity matrix as 16 values, used when a page transform is missing or is not 16
        /// long.
        /// </summary>
        private static readonly double[] IdentityTransform = { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
        /// <summary>
        /// ViewInfo.json is written only for these view types; ExportViewInfo returns null for any
        /// other type.
        /// </summary>
        private static readonly ExtractorToolkitInterop.ViewType[] SupportedViewTypeForViewInfo =
        {
            ExtractorToolkitInterop.ViewType.FloorPlan, ExtractorToolkitInterop.ViewType.Elevation, ExtractorToolkitInterop.ViewType.Section, ExtractorToolkitInterop.ViewType.CeilingPlan
        };

        public PDFTask(TaskContext context) : base(context, "Export PDF For 2D Views.")
        {
        }

        public override bool IsEnabled() { return Options.pdf; }

        public override void Run()
        {
            if (!WaitForPropertyDatabase())
            {
                Log.Error("Property DB not ready, abort 2D view extraction");
                return;
            }

            Export();
        }

        private bool WaitForPropertyDatabase()
        {
            // No wait is needed for a single process or when no property DB is being generated.
            if (Options.ProcessNum == 1 || !IndexJSON.GeneratePropertyDB)
            {
                return true;
            }

            string msg = "Waiting for Property DB to be exported...";
            Log.Info(msg);
            Context.IPCClient.SendMessage(MessageFactory.ToJson(new StatusReportMsg { Message = msg }), true);

            // Blocks until the PropertyDBReady task completes; its Boolean result decides whether
            // export goes ahead.
            Context.ExtractionStatus.PropertyDBReady.Wait();

            bool res = Context.ExtractionStatus.PropertyDBReady.Result;
            msg = $"Property DB completely exported event received. Result: {res}";
            Log.Info(msg);
            Context.IPCClient.SendMessage(MessageFactory.ToJson(new StatusReportMsg { Message = msg }), true);

            return res;
        }

        private void Export()
        {
            using var trans = new Transaction(Document);
            trans.Start("Export PDF for Views");

            try
            {
                ExportPdfForViews();
                OnExportViewableIdToDb();
            }
            catch (Exception e)
            {
                // Any exception here stops the remaining views and the viewable-ID write, and is
                // reported as an internal error.
                ReportPartError(e.Message, ErrorCodes.INTERNAL);
                On2DExportFailed();
            }
            finally
            {
                // The rollback runs on success as well, so no model change made during export is
                // kept.
                trans.RollBack();
            }
        }

        private void ReportPdfReady(ExportedPdf exportedPdf)
        {
            if (exportedPdf.NoError)
            {
                ReportPartComplete(exportedPdf.FilePath, new KeyValuePair<string, string>("PDF", "2D"));
            }
            // Sent even when the export failed, so the receiver always gets the view's JSON.
            ReportPartStatusChanged(new StatusReportMsg
            {
                Message = "DSM_ViewInformation",
                FileProps = new Dictionary<string, string> { ["value"] = exportedPdf.Json }
            });
        }

        private void ExportPdfForViews()
        {
            // With propDb, the provider is backed by the gzipped object-ID JSON in the resource
            // folder.
            if (Options.propDb)
            {
                IDbManagerBase dbManager = new EntityIdDbManager(Path.Combine(Folders.ResourceFolder, ExtractorConstants.ObjectIdsJsonGz));
                _pdfParameterProvider = new PdfExportParametersProvider(dbManager);
            }
            else
            {
                _pdfParameterProvider = new PdfExportParametersProvider();
            }

            foreach (var vi2d in Context.Get2DViews())
            {
                if (Context.Document.DisplayUnitSystem == DisplayUnit.METRIC)
                { //2dview db unit for view boundingbox, element coordinates
                    vi2d.Unit = "inch";
                }
                else
                {
                    vi2d.Unit = "mm";
                }

                // FilePath is changed below to the PDF path for reporting and restored at the end
                // of the iteration.
                string originalFilePath = vi2d.FilePath;

                View currentView = (View)Context.Document.GetElement(RevitIdUtils.Int64ToElementId(vi2d.Id));

                List<ElementId> ids = new List<ElementId> { currentView.Id };

                Progress handler = new Progress(this);
                mCurrentView = currentView;
                PDFExportOptions options = GetPDFExportOptions();
                string viewDisplayName = ViewResolver.GetViewDisplayName(currentView);
                string fileName = Path.GetFileName(vi2d.FilePath);
                string filePath = Path.GetDirectoryName(vi2d.FilePath);
                bool fileGenerateError = true;
                // PDFs go into a "pdf" subfolder under the view's FilePath, which is created when
                // it does not exist.
                filePath = Path.Combine(vi2d.FilePath, "pdf");
                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }

                // The name is the encoded display name, checked against the target folder by
                // tryParseFilePath.
                fileName = Utility.encodeFileName(viewDisplayName);
                fileName = Utility.tryParseFilePath(fileName, filePath);

                // FileName is set through reflection only if such a property exists, so the
                // exported file matches the path built on the next line.
                var propertyInfo = typeof(PDFExportOptions).GetProperties().FirstOrDefault(p => p.Name == "FileName");
                if (propertyInfo != null)
                {
                    propertyInfo.SetValue(options, fileName);
                }
                // For example, a folder "out/v1/pdf" and a name "Level 1" give "out/v1/pdf/Level
                // 1.pdf", the path later checked by File.Exists.
                vi2d.FilePath = Path.Combine(filePath,fileName + ".pdf");
                handler.Set(0.3);

                options.PaperFormat = Utility.calculatePaperFormat(mCurrentView);

                // A watchdog timer limits the export to Config.Export2DViewTimeout; the finally
                // block stops it whether Export succeeds or throws.
                var bomb = AppWatcher.GetInstance()
                    .NewBomb("View2D_Export_Timeout", Config.Export2DViewTimeout, $"Export PDF for {viewDisplayName}");
                try
                {
                    Document.Export(filePath, ids, options);
                }
                catch (Exception e)
                {
                    string error = $"Error detected when exporting pdf for View [{viewDisplayName}]: failed to export pdf for this view.";
                    // fileGenerateError stays true while nothing has failed; setting it to false
                    // makes ExportedPdf report NoError false.
                    vi2d.Status = GeometryNodeStatus.INCOMPLETE;
                    Save2DViewError(vi2d, error, viewDisplayName);
                    log.Error(error, e);
                    fileGenerateError = false;
                }
                finally
                {
                    AppWatcher.GetInstance().StopBomb(bomb);
                }

                // A page size is present only for views the provider recorded; its values are
                // scaled by ConvertViewBox.
                if (_pdfParameterProvider.PageSizeMap.ContainsKey(vi2d.Id))
                {
                    vi2d.BBox = ConvertViewBox(Document, _pdfParameterProvider.PageSizeMap[vi2d.Id]);
                }

                try
                {
                    vi2d.Status = GeometryNodeStatus.COMPLETE; // Bug #20571. Thumbnail generation doesn't need a .pdf generated set status to COMPLETE to avoid 
                    GenerateThumbnail(vi2d);
                }
                catch (Exception e)
                {
                    Save2DViewError(vi2d, $"Exception detected when exporting the thumbnail for View [{viewDisplayName}]: {e}", viewDisplayName);
                    fileGenerateError = false;
                }

                // The file check runs only when no earlier step failed, so each view records at
                // most one file-missing error here.
                if (fileGenerateError && !File.Exists(vi2d.FilePath))
                {
                    Save2DViewError(vi2d, $"Error detected when exporting the pdf for View [{viewDisplayName}]: exported pdf file \"{vi2d.FilePath}\" missing.", viewDisplayName);
                    fileGenerateError = false;
                }

                try
                {
                    // ViewInfo needs a recorded transform and a view not marked broken; its
                    // exceptions are saved but leave fileGenerateError unchanged.
                    if (_pdfParameterProvider.PageTransformMap.ContainsKey(vi2d.Id) &&
                        !_pdfParameterProvider.BrokenViews.Contains(vi2d.Id))
                    {
                        vi2d.ViewInfoJsonFileRelativePath = ExportViewInfo(vi2d, _pdfParameterProvider.PageTransformMap[vi2d.Id]);
                    }
                }
                catch (Exception e)
                {
                    Save2DViewError(vi2d, $"Exception detected when exporting ViewInfo.json for view [{viewDisplayName}]: {e}", viewDisplayName);
                }

                ReportExportExceptionMsg(vi2d);
                ReportPdfReady(new ExportedPdf(vi2d.FilePath, GeometryNodeInformation.JSONStringify(vi2d), fileGenerateError));
                handler.Set(1.0);
                mCurrentView = null;
                // Restores the context's path so the reported PDF path does not replace the view's
                // base folder.
                vi2d.FilePath = originalFilePath;
            }
        }

        private string ExportViewInfo(View2DInformation vi2d, double[] transform)
        {
            if (vi2d == null || !SupportedViewTypeForViewInfo.Contains(vi2d.ViewType))
                return null;

            var viewInfo = new ViewInfo
            {
                Guid = vi2d.UniqueId,
                Units = vi2d.Unit
            };

            // Copies the first four BBox values; a BBox shorter than four throws, and the caller
            // catches that as a ViewInfo error.
            Array.Copy(vi2d.BBox, viewInfo.Viewbox, 4);
            Array.Copy((transform != null && transform.Length == 16) ? transform : IdentityTransform, viewInfo.Transform, 16);
            // Bug 20333 - To Get the center of the 2D bounding box directly 
            viewInfo.Origin[0] = viewInfo.Viewbox[2] / 2.0;
            // With a Viewbox of {0, 0, 420, 297}, Origin becomes (210, 148.5); indexes 0 and 1 are
            // not used.
            viewInfo.Origin[1] = viewInfo.Viewbox[3] / 2.0;

            // ViewInfo.json is written next to the view's PDF, in the same "pdf" folder.
            var viewInfoFilePath = Path.Combine(Path.GetDirectoryName(vi2d.FilePath), "ViewInfo.json");
            using (StreamWriter sw = new StreamWriter(viewInfoFilePath))
            using (JsonTextWriter writer = new JsonTextWriter(sw))
            {
                JsonSerializer serializer = new JsonSerializer();
                serializer.Serialize(writer, viewInfo);
                writer.Close();
                sw.Close();
            }

            // The path is made relative by removing each occurrence of outdirRoot.
            return viewInfoFilePath.Replace(Options.outdirRoot, string.Empty);
        }

        private double[] ConvertViewBox(Document document, double[] bbox)
        {
            var unit = document.DisplayUnitSystem;
            // A null box gives an empty array; a coordinate of 1.0 becomes 304.8 under IMPERIAL
            // and 12 under METRIC or any other unit.
            return (bbox ?? new double[0]).Select(coordinate =>
                {
                    switch (unit)
                    {
                        case DisplayUnit.IMPERIAL:
                            return coordinate * 12 * 25.4;
                        case DisplayUnit.METRIC:
                        default:
                            return coordinate * 12;
                    }
                })
                .ToArray();
        }

        private PDFExportOptions GetPDFExportOptions()
        {
            PDFExportOptions options = new PDFExportOptions();
            // The setter is found by reflection as a non-public instance method; if it is absent,
            // the options are returned without the provider.
            var method = options.GetType().GetMethod("SetPdfParameterProvider", BindingFlags.NonPublic | BindingFlags.Instance);
            if (method != null)
            {
                method.Invoke(options, new object[] { _pdfParameterProvider });
            }
            return options;
        }

        private void OnExportViewableIdToDb()
        {
            // A single process writes the view-to-element pairs straight into the property DB in
            // one transaction; in multi-process runs only child clients send them on, and the
            // master does nothing here.
            if (Context.Options.ProcessNum == 1)
            {
                IDbManager dbManager = PropDbHospice.Instance().GetDbManager(Document);
                dbManager.BeginTransaction();
                foreach (KeyValuePair<string, HashSet<string>> kvp in _pdfParameterProvider.ViewUniqId2ElemUniqIdsMap)
                {
                    foreach (string elemUniqId in kvp.Value)
                        dbManager.OnExportViewableIdToDb(elemUniqId, kvp.Key);
                }

                dbManager.CommitTransaction();
            }
            else if (Context.Options.ClientType != 0)
            {
                //sync sending to ensure db writing sequence
                var message = MessageFactory.ToJson(new ViewableIdMsg
                {
                    ViewUniqueIdElemUniqueIdsMap = _pdfParameterProvider.ViewUniqId2ElemUniqIdsMap.ToDictionary(
                        kvp => kvp.Key,
                        kvp => kvp.Value.ToList())
                });
                // Sent synchronously so that the receiver writes the pairs in order.
                SendViewableId(message);
            }
        }

        private void SendViewableId(string message)
        {
            Context.IPCClient.SendMessageSync(message);
        }
    }
}
