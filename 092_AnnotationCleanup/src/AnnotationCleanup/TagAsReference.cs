/*
 * Copies tags from a reference view onto the matching walls, doors and windows of the active view,
 * along two routes. ExecutePython exports bitmaps and annotation JSON for both views, runs an
 * external Python script, and places tags from the JSON file that script leaves in the base
 * directory. ExecuteCS renders both views to bitmaps and records each host's pixel center,
 * category, type and orientation. On a worker thread it then pairs each target host with a
 * reference host by a weighted mix of pixel distance and SSIM of cropped patches. The resulting
 * map goes to an external event handler, which creates the tags inside Revit's API context. A
 * static list of pending handlers, matched by document hash code, blocks a second request for the
 * same document and collects change or close flags until the event runs.
 */
using AnnotationsExtractorUtils;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace AnnotationCleanup
{
    class TagAsReference
    {
        /// <summary>
        /// Searches only views open in the UI; ids that are not Views become null and drop out
        /// through the null-conditional Name. Returns null when no open view has the name, and
        /// SingleOrDefault throws if two open views share it.
        /// </summary>
        static Autodesk.Revit.DB.View? GetViewByName(UIDocument uiDoc, string refViewName)
        {
            var openViews = uiDoc.GetOpenUIViews();
            var revitViews = openViews.Select((uiview) => uiDoc.Document.GetElement(uiview.ViewId) as Autodesk.Revit.DB.View);
            var revitViewsFiltered = revitViews.Where(view => view?.Name == refViewName);
            var rfView = revitViewsFiltered.SingleOrDefault();
            return rfView;
        }

        /// <summary>
        /// Returns (reference, target): the open view named in the options and the active graphical
        /// view. Throws Revit's InvalidOperationException when the name is unset, that view is not
        /// open, there is no active graphical view, or both are the same view.
        /// </summary>
        static Tuple<Autodesk.Revit.DB.View, Autodesk.Revit.DB.View> GetReferenceAndTargetViewForTAR(UIDocument uiDoc)
        {
            var refViewName = AnnotationCleanupApplication.AnnotationsCleanupOptionsReferenceViewName;
            if (string.IsNullOrEmpty(refViewName))
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("Ref view name not set in options.");
            }
            var referenceView = GetViewByName(uiDoc, refViewName);
            if (referenceView == null)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException($"Could not find {refViewName} in opened view list.");
            }
            var targetView = uiDoc.ActiveGraphicalView;
            if (targetView == null)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("Where is the target view?");
            }
            if (targetView.Id == referenceView.Id)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("Target view same as reference view?");
            }
            return new Tuple<Autodesk.Revit.DB.View, Autodesk.Revit.DB.View>(referenceView, targetView);
        }

        /// <summary>
        /// Runs on the calling thread from start to end, including waiting for the script. Option
        /// errors before the exports throw, while Python problems after them only show a dialog and
        /// return, so the JSON and bitmaps stay in basedir.
        /// </summary>
        internal static void ExecutePython(UIDocument uiDoc)
        {
            var basedir = AnnotationCleanupOptions.GetBasedirPath();
            if (string.IsNullOrEmpty(basedir))
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The field 'basedirPath' is not set in options.");
            }
            if (!Directory.Exists(basedir))
            {
                Directory.CreateDirectory(basedir);
            }
            var (referenceView, targetView) = GetReferenceAndTargetViewForTAR(uiDoc);
            List<BuiltInCategory> categoriesToExtractAnnotations = [
                BuiltInCategory.OST_Doors,
                    BuiltInCategory.OST_Windows,
                    BuiltInCategory.OST_Walls
                ];

            // A view-scoped collector returns only elements visible in that view, so only hosts
            // drawn in the reference view get zoomed bitmaps.
            List<ElementId> doorWindowWallsIdsInReferenceView = [.. new FilteredElementCollector(uiDoc.Document, referenceView.Id).WherePasses(new ElementMulticategoryFilter(categoriesToExtractAnnotations)).ToElementIds()];
            // The reference view is exported first and the target view second, each followed by a
            // dialog that the user must dismiss before the next step runs.
            Autodesk.Revit.DB.AnnotationCleanup.DumpZoomedBitmapsForHosts(referenceView, doorWindowWallsIdsInReferenceView);
            Extractor.ExtractAnnotationsFromView(uiDoc.Document, referenceView, basedir);
            TaskDialog.Show("AnnotationCleanup", "Finished extracting JSON/bitmaps for reference view.");

            List<ElementId> doorWindowWallsIdsInTargetView = [.. new FilteredElementCollector(uiDoc.Document, targetView.Id).WherePasses(new ElementMulticategoryFilter(categoriesToExtractAnnotations)).ToElementIds()];
            Autodesk.Revit.DB.AnnotationCleanup.DumpZoomedBitmapsForHosts(targetView, doorWindowWallsIdsInTargetView);
            Extractor.ExtractAnnotationsFromView(uiDoc.Document, targetView, basedir);
            TaskDialog.Show("AnnotationCleanup", "Finished extracting JSON/bitmaps for target view.");

            // A missing or nonexistent interpreter path ends the command with the extracted data
            // already written.
            var customPythonPath = AnnotationCleanupOptions.GetPythonPath();
            if (string.IsNullOrEmpty(customPythonPath))
            {
                TaskDialog.Show("AnnotationCleanup", $"The field 'pthonPath' is not set in options.");
                return;
            }
            if (!File.Exists(customPythonPath))
            {
                TaskDialog.Show("AnnotationCleanup", $"The executable '{customPythonPath}' is not found on disk.");
                return;
            }
            // Construct the script path and base directory
            var executableDir = Path.GetDirectoryName(UIFrameworkServices.AutoNameService.getProductExecutablePath());
            // The script is resolved relative to the directory of the running Revit executable,
            // not relative to basedir.
            var scriptPath = Path.Combine(executableDir, @"Addins\AnnotationCleanup\ScriptsPY\main.py");

            // Configure the process start info
            var startInfo = new ProcessStartInfo
            {
                FileName = customPythonPath,
                UseShellExecute = false // Do not use the OS shell to start the process
            };
            // The script receives, in this order, the reference view id, the target view id and
            // basedir. ArgumentList passes each item as its own argument, so paths with spaces are
            // not split.
            startInfo.ArgumentList.Add(scriptPath);
            startInfo.ArgumentList.Add(referenceView.Id.Value.ToString());
            startInfo.ArgumentList.Add(targetView.Id.Value.ToString());
            startInfo.ArgumentList.Add(basedir);

            // Run the process with the initialized start info
            try
            {
                // WaitForExit blocks until the script ends. A nonzero exit code shows an error and
                // skips tag placement.
                using (var process = Process.Start(startInfo))
                {
                    process.WaitForExit(); // wait for the script to finish
                    if (process.ExitCode != 0)
                    {
                        TaskDialog.Show("Error", $"Python script exited with code {process.ExitCode}.");
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                TaskDialog.Show("Error", $"Failed to run Python script: {ex.Message}");
                return;
            }
            TaskDialog.Show("AnnotationCleanup", "Finished Python algorithm");

            // Tags are placed from out_full_nontag.json, which the script is expected to write
            // into basedir.
            var jsonFilePathFull = Path.Combine(basedir, "out_full_nontag.json");
            PlaceTags.Execute(uiDoc, jsonFilePathFull);
        }

        /// <summary>
        /// Collects the same three host categories as ExecutePython, limited to elements visible in
        /// the given view. ExecuteCS uses it for both views.
        /// </summary>
        internal static List<ElementId> GetHostElementIdsFromDBView(Autodesk.Revit.DB.View view)
        {
            List<BuiltInCategory> categoriesToExtractAnnotations = [
                    BuiltInCategory.OST_Walls,
                BuiltInCategory.OST_Windows,
                BuiltInCategory.OST_Doors
                ];
            var elems = new FilteredElementCollector(view.Document, view.Id).WherePasses(new ElementMulticategoryFilter(categoriesToExtractAnnotations)).ToElements();
            var hostIdsInView = elems.Select((elem) => elem.Id).ToList();
            return hostIdsInView;
        }

        /// <summary>
        /// Midpoint of the box corners. For example, Min (0,0,0) and Max (4,2,6) give (2,1,3).
        /// </summary>
        internal static Autodesk.Revit.DB.XYZ GetBoundingBoxCenter(BoundingBoxXYZ box)
        {
            return (box.Min * .5) + (box.Max * .5);
        }

        internal static Autodesk.Revit.DB.XYZ GetHostBoundingBoxCenter(Autodesk.Revit.DB.View view, ElementId hostId)
        {
            // The view-specific bounding box is used, so the center follows what the view shows of
            // the element.
            var box = view.Document.GetElement(hostId).get_BoundingBox(view);
            return GetBoundingBoxCenter(box);
        }

        /// <summary>
        /// Used as a bucket key, so that only hosts running the same way on the bitmap are compared
        /// with each other.
        /// </summary>
        enum HostOrientation
        {
            Horizontal, Vertical, Other
        }

        /// <summary>
        /// Per-host data in bitmap pixel coordinates. The -1 and invalid defaults are replaced by
        /// CalculateHostElementData.
        /// </summary>
        class HostElementData
        {
            public ElementId Id { get; set; } = ElementId.InvalidElementId;
            public int CenterX { get; set; } = -1;
            public int CenterY { get; set; } = -1;
            public BuiltInCategory Category { get; set; } = BuiltInCategory.INVALID;
            public ElementId TypeId { get; set; } = ElementId.InvalidElementId;
            public HostOrientation Orientation { get; set; } = HostOrientation.Other;
        }

        /// <summary>
        /// True when the vectors point the same way or opposite ways, within Revit's tolerance for
        /// IsAlmostEqualTo.
        /// </summary>
        static bool ArVectorsParallel(XYZ direction, XYZ vec)
        {
            return direction.IsAlmostEqualTo(vec) || direction.IsAlmostEqualTo(vec * -1);
        }

        /// <summary>
        /// How the host runs on the bitmap: a wall along its curve, a door or window along its
        /// host wall (its hand direction); anything else, or a slanted host, is Other.
        /// </summary>
        static HostOrientation GetHostOrientation(Element host, Transform modelToBmpTrf)
        {
            XYZ direction = host.Location is LocationCurve locationCurve
                ? locationCurve.Curve.GetEndPoint(1) - locationCurve.Curve.GetEndPoint(0)
                : (host as FamilyInstance)?.HandOrientation;
            if (direction == null || direction.IsZeroLength())
                return HostOrientation.Other;
            // The direction is mapped into bitmap space, flattened to the image plane and
            // normalized. For example, a model direction that maps to (0,-3,0) becomes (0,-1,0),
            // which is parallel to BasisY, so the host is Vertical.
            var onBitmap = modelToBmpTrf.OfVector(direction);
            onBitmap = new XYZ(onBitmap.X, onBitmap.Y, 0).Normalize();
            if (ArVectorsParallel(XYZ.BasisX, onBitmap))
                return HostOrientation.Horizontal;
            if (ArVectorsParallel(XYZ.BasisY, onBitmap))
                return HostOrientation.Vertical;
            return HostOrientation.Other;
        }

        /// <summary>
        /// Throws InvalidOperationException for a null view, document or element, and otherwise
        /// converts the host's view bounding-box center to integer bitmap pixels.
        /// </summary>
        static HostElementData CalculateHostElementData(Autodesk.Revit.DB.View view, Transform modelToBmpTrf, ElementId hostId)
        {
            if (view == null)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("Where is the View?");
            }
            var doc = view.Document;
            if (doc == null)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("Where is the Document?");
            }
            var host = doc.GetElement(hostId);
            if (host == null)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("Where is the Element?");
            }
            var hostCenter = GetHostBoundingBoxCenter(view, hostId);
            var hostCenterBmp = modelToBmpTrf.OfPoint(hostCenter);
            // Convert.ToInt32 rounds a double to the nearest integer, with ties going to the even
            // number: 10.5 becomes 10 and 11.5 becomes 12.
            var hostX = Convert.ToInt32(hostCenterBmp.X);
            var hostY = Convert.ToInt32(hostCenterBmp.Y);
            return new HostElementData
            {
                Id = hostId,
                CenterX = hostX,
                CenterY = hostY,
                Category = host.Category.BuiltInCategory,
                TypeId = host.GetTypeId(),
                Orientation = GetHostOrientation(host, modelToBmpTrf)
            };
        }

        /// <summary>
        /// Builds a square of the configured side around the center and clips it to the bitmap. For
        /// example, side 100, center (30,500) and an 800x600 bitmap give raw (-20,450,100,100),
        /// clipped to (0,450,80,100). With no overlap, Rectangle.Intersect returns an empty
        /// rectangle.
        /// </summary>
        internal static System.Drawing.Rectangle GetCroppedRectangleForHost(int centerX, int centerY, DirectBitmap directBitmap)
        {
            var pixelLength = AnnotationCleanupOptions.GetZoomedPixelLength();
            var halfPixelLength = Convert.ToInt32(pixelLength / 2);
            var rawRect = new System.Drawing.Rectangle(centerX - halfPixelLength, centerY - halfPixelLength, pixelLength, pixelLength);
            // Now we need to trim down the Rectangle so it doesn't go out of the bounds of the Bitmap
            var bmpRect = new System.Drawing.Rectangle(0, 0, directBitmap.Width, directBitmap.Height);
            var croppedRect = System.Drawing.Rectangle.Intersect(rawRect, bmpRect);
            return croppedRect;
        }

        static SSIMUtils.Grid GetGridFromHostElementData(HostElementData data, DirectBitmap dirBmp)
        {
            // Near an edge, the target and reference patches can differ in size, and both are
            // passed to ComputeSSIM as they are.
            var croppedRect = GetCroppedRectangleForHost(data.CenterX, data.CenterY, dirBmp); // now may not be square if near boundary
            return SSIMUtils.ConvertDirectBitmapRect(dirBmp, croppedRect);
        }

        /// <summary>
        /// Maps each tagged host id to the id of its tag in the view. Elements that are not
        /// IndependentTag are skipped. Single throws when a tag references zero or several
        /// elements. When one host has several tags, the last one enumerated wins.
        /// </summary>
        static Dictionary<ElementId, ElementId> GetHostToTagId(Autodesk.Revit.DB.View view)
        {
            List<BuiltInCategory> taggableCategories = [
                BuiltInCategory.OST_WallTags, BuiltInCategory.OST_WindowTags, BuiltInCategory.OST_DoorTags
                ];
            var elems = new FilteredElementCollector(view.Document, view.Id).WherePasses(new ElementMulticategoryFilter(taggableCategories)).ToElements();
            var annotations = elems.Select((elem) => (elem as IndependentTag)).ToList();
            var mapping = new Dictionary<ElementId, ElementId>();
            foreach (var annotation in annotations)
            {
                if (annotation is null)
                {
                    continue;
                }
                var taggedId = annotation.GetTaggedElementIds().Single();
                var elementId = annotation.Id;
                mapping[taggedId.HostElementId] = elementId;
            }
            return mapping;
        }

        /// <summary>
        /// Runs inside Task.Run and does all of its work synchronously, so the returned task is
        /// already complete. It hands its result to the handler by raising the external event
        /// rather than by returning it.
        /// </summary>
        private static Task ExecuteInThread(Autodesk.Revit.DB.View referenceView, Autodesk.Revit.DB.View targetView, Autodesk.Revit.DB.AnnotationCleanupImageData referenceViewBitmapData, Autodesk.Revit.DB.AnnotationCleanupImageData targetViewBitmapData, List<HostElementData> referenceHostDataListAll, List<HostElementData> targetHostDataListAll, TagAsReferenceExternalEventHandler externalEventHandler)
        {
            // The final score is (16·distanceScore + ssim) / 17, so position outweighs image
            // similarity sixteen to one.
            var distanceScoreWeight = 16.0;
            var mapping = new System.Collections.Concurrent.ConcurrentDictionary<ElementId, ElementId>();

            var referenceBitmap = DirectBitmap.FromBase64Encoded(referenceViewBitmapData.Base64Encoded);
            var targetBitmap = DirectBitmap.FromBase64Encoded(targetViewBitmapData.Base64Encoded);
            var referenceModelToBmpTrf = referenceViewBitmapData.GetModelToBitmapTrf();
            var targetModelToBmpTrf = targetViewBitmapData.GetModelToBitmapTrf();

            // Where the model origin lands on each bitmap. The difference shifts target centers
            // into reference bitmap coordinates. For example, a reference origin at (400,300) and
            // a target origin at (380,310) give an offset of (20,-10), so a target center at
            // (100,100) is compared at (120,90).
            var targetViewOriginOnBitmap = targetModelToBmpTrf.OfPoint(XYZ.Zero);
            var referenceViewOriginOnBitmap = referenceModelToBmpTrf.OfPoint(XYZ.Zero);

            // The squared diagonal of the reference bitmap normalizes distance. For an 800x600
            // bitmap it is 1,000,000, so a 100 px gap gives distanceScore 1 - 10,000/1,000,000 =
            // 0.99.
            var diagonalSqaure = (referenceBitmap.Width * referenceBitmap.Width) + (referenceBitmap.Height * referenceBitmap.Height);

            // Key 'refHostId' -> Value 'Grid that contains 'refHostId''
            var referenceHostIdToGrid = referenceHostDataListAll.ToDictionary(dd => dd.Id, dd => GetGridFromHostElementData(dd, referenceBitmap));

            var targetHostIdToGrid = targetHostDataListAll.ToDictionary(dd => dd.Id, dd => GetGridFromHostElementData(dd, targetBitmap));

            List<BuiltInCategory> taggedCategories = [
                                                BuiltInCategory.OST_Walls,
                                                BuiltInCategory.OST_Doors,
                                                BuiltInCategory.OST_Windows
                                            ];
            var orientations = new List<HostOrientation> { HostOrientation.Horizontal, HostOrientation.Vertical, HostOrientation.Other };
            // The nested loops run 3 categories × 3 orientations in parallel, then the targets in
            // each bucket. Each target id is written only by its own iteration, and the concurrent
            // dictionary takes writes from all threads.
            Parallel.ForEach(taggedCategories, (category, _) =>
            {
                Parallel.ForEach(orientations, (orientation, _) =>
                {
                    // Create a filtered collection for the current category and orientation
                    var referenceHostDataListFiltered = referenceHostDataListAll.Where(data => data.Category == category && data.Orientation == orientation);

                    var targetHostDataListFiltered = targetHostDataListAll.Where(data => data.Category == category && data.Orientation == orientation);

                    // Parallelize over target elements within the filtered category and orientation
                    Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(targetHostDataListFiltered), targetHostData =>
                    {
                        var targetHostCenterX = targetHostData.CenterX;
                        var targetHostCenterY = targetHostData.CenterY;
                        var targetOnReferenceBmpCenterX = targetHostCenterX + Convert.ToInt32(referenceViewOriginOnBitmap.X - targetViewOriginOnBitmap.X);
                        var targetOnReferenceBmpCenterY = targetHostCenterY + Convert.ToInt32(referenceViewOriginOnBitmap.Y - targetViewOriginOnBitmap.Y);

                        // Find reference elements that match the current category and orientation
                        var referenceHosts = referenceHostDataListFiltered.Where(data => data.TypeId == targetHostData.TypeId).ToList();

                        // This sorting is done to minimize work later, so that we can break out of the loop early
                        referenceHosts.Sort((HostElementData d1, HostElementData d2) =>
                        {
                            var dx1 = d1.CenterX - targetOnReferenceBmpCenterX;
                            var dy1 = d1.CenterY - targetOnReferenceBmpCenterY;
                            var dx2 = d2.CenterX - targetOnReferenceBmpCenterX;
                            var dy2 = d2.CenterY - targetOnReferenceBmpCenterY;
                            return (dx1 * dx1) + (dy1 * dy1) - (dx2 * dx2) - (dy2 * dy2);
                        });

                        // The first candidate is scored unless it lies more than about 14.6 bitmap
                        // diagonals away, because the cutoff falls below -200 only when
                        // distanceScore < -212.6.
                        double highestFinalScore = -200; // since some similarities may be negative, -200 from nowhere

                        foreach (var referenceHost in referenceHosts)
                        {
                            // Compute SSIM between the two corresponding Grids
                            double distanceSquared = ((referenceHost.CenterX - targetOnReferenceBmpCenterX) * (referenceHost.CenterX - targetOnReferenceBmpCenterX)) + ((referenceHost.CenterY - targetOnReferenceBmpCenterY) * (referenceHost.CenterY - targetOnReferenceBmpCenterY));
                            var distanceScore = 1.0 - (distanceSquared / diagonalSqaure);

                            // it is sorted, so the quickest we can do is  compute this, in the cache unfriendly way; so set this before calculating the costly SSIM
                            if (((distanceScore * distanceScoreWeight) + 1.0) / (distanceScoreWeight + 1.0) < highestFinalScore)
                            {
                                break;
                            }

                            // A new SSIMUtils is created for each comparison, so no calculator
                            // instance is shared between threads.
                            var ssimCalc = new SSIMUtils();
                            var ssimScore = ssimCalc.ComputeSSIM(targetHostIdToGrid[targetHostData.Id], referenceHostIdToGrid[referenceHost.Id]);

                            // Average the Euclidean distance score and the SSIM score and use that as our actual score
                            var finalScore = ((distanceScore * distanceScoreWeight) + ssimScore) / (distanceScoreWeight + 1.0);
                            // Strictly greater, so on a tie the nearer candidate, scored first,
                            // keeps the match.
                            if (finalScore > highestFinalScore)
                            {
                                highestFinalScore = finalScore;
                                mapping[targetHostData.Id] = referenceHost.Id;
                            }
                        }
                    });
                });
            });
            // The handler reads Mapping only when Revit later calls Execute, so it is assigned
            // before raising the event.
            externalEventHandler.Mapping = mapping;
            externalEventHandler.RaiseEvent();
            return Task.CompletedTask;
        }
        /// <summary>
        /// Reads every piece of Revit data (views, tags, bitmaps, transforms, host data) on the
        /// calling thread, then hands the matching to a worker. It returns as soon as that worker
        /// is queued, and the tags appear later through the external event.
        /// </summary>
        internal static void ExecuteCS(UIDocument uiDoc)
        {
            // Only one matching request per document can wait at a time. The handler created below
            // stays pending until its Execute runs.
            if (TagAsReferenceExternalEventHandler.HasPendingEvent(uiDoc.Document))
            {
                AnnotationCleanupApplication.ShowWarningDialog("There is already a pending task for this Document");
                return;
            }
            var (referenceView, targetView) = GetReferenceAndTargetViewForTAR(uiDoc);
            var refHostIdToTag = GetHostToTagId(referenceView);
            var referenceViewBitmapData = Autodesk.Revit.DB.AnnotationCleanup.GenerateBitmapForView(referenceView, true);
            var targetViewBitmapData = Autodesk.Revit.DB.AnnotationCleanup.GenerateBitmapForView(targetView, false);
            var referenceViewModelToBitmapTrf = referenceViewBitmapData.GetModelToBitmapTrf();
            var targetViewModelToBitmapTrf = targetViewBitmapData.GetModelToBitmapTrf();
            var referenceHostDataList = GetHostElementIdsFromDBView(referenceView).Select((id) => CalculateHostElementData(referenceView, referenceViewModelToBitmapTrf, id)).ToList();
            var targetHostDataList = GetHostElementIdsFromDBView(targetView).Select((id) => CalculateHostElementData(targetView, targetViewModelToBitmapTrf, id)).ToList();
            // Create registers the handler in the static pending list and creates its
            // ExternalEvent here, on the calling thread.
            var externalEventHandler = TagAsReferenceExternalEventHandler.Create(referenceView, targetView, refHostIdToTag);

            // On a fault, the exception is read, which marks it observed, and the event is raised
            // with an empty mapping. The handler still runs, clears its pending entry and creates
            // no tags. On success, ExecuteInThread raises the event itself.
            Task.Run(() => ExecuteInThread(referenceView, targetView, referenceViewBitmapData, targetViewBitmapData, referenceHostDataList, targetHostDataList, externalEventHandler)).ContinueWith(t =>
            {
                _ = t.Exception;
                externalEventHandler.Mapping = new Dictionary<ElementId, ElementId>();
                externalEventHandler.RaiseEvent();
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Carries one request from the worker thread into Revit's API context, where the tags are
        /// created in a single transaction.
        /// </summary>
        public class TagAsReferenceExternalEventHandler : IExternalEventHandler
        {
            private View ReferenceView;
            private View TargetView;
            private IDictionary<ElementId, ElementId> RefHostIdToTagId;
            private ExternalEvent ExternalEvent = null;
            /// <summary>
            /// Identifies the document by hash code. HasPendingEvent and both document callbacks
            /// compare against it.
            /// </summary>
            private int DocumentHashCode = -1;
            private bool DocumentChanged = false;
            private bool DocumentClosed = false;
            /// <summary>
            /// Maps target host id to matched reference host id. It must be set before RaiseEvent.
            /// </summary>
            public IDictionary<ElementId, ElementId> Mapping;

            private TagAsReferenceExternalEventHandler(View referenceView, View targetView, Dictionary<ElementId, ElementId> refHostIdToTagId)
            {
                this.ReferenceView = referenceView;
                this.TargetView = targetView;
                this.RefHostIdToTagId = refHostIdToTagId;
                this.DocumentHashCode = targetView.Document.GetHashCode();
            }
            /// <summary>
            /// Static list shared by every request. A handler joins it in Create and leaves it at
            /// the start of ExecuteFunc.
            /// </summary>
            static List<TagAsReferenceExternalEventHandler> PendingHandlers = new List<TagAsReferenceExternalEventHandler>();

            public static TagAsReferenceExternalEventHandler Create(View referenceView, View targetView, Dictionary<ElementId, ElementId> refHostIdToTagId)
            {
                var handler = new TagAsReferenceExternalEventHandler(referenceView, targetView, refHostIdToTagId);
                handler.ExternalEvent = ExternalEvent.Create(handler);
                PendingHandlers.Add(handler);
                return handler;
            }

            public static bool HasPendingEvent(Document doc)
            {
                return PendingHandlers.Any(handler => handler.DocumentHashCode == doc.GetHashCode());
            }

            /// <summary>
            /// Matches Revit's DocumentChanged handler signature. It only flags pending handlers
            /// whose document hash matches, which turns their later run into a warning.
            /// </summary>
            public static void OnDocumentChanged(object sender, DocumentChangedEventArgs args)
            {
                var docHashCode = args.GetDocument().GetHashCode();
                PendingHandlers.ForEach(handler => { if (handler.DocumentHashCode == docHashCode) { handler.DocumentChanged = true; } });
            }

            /// <summary>
            /// Matches Revit's DocumentClosing handler signature. It flags pending handlers for
            /// that document so their later run applies nothing.
            /// </summary>
            public static void OnDocumentClosing(object sender, DocumentClosingEventArgs args)
            {
                var docHashCode = args.Document.GetHashCode();
                PendingHandlers.ForEach(handler => { if (handler.DocumentHashCode == docHashCode) { handler.DocumentClosed = true; } });
            }

            /// <summary>
            /// Raise only queues the request; Revit calls Execute later, when the API is available.
            /// </summary>
            public void RaiseEvent()
            {
                ExternalEvent.Raise();
            }

            /// <summary>
            /// Only Revit ApplicationException is shown in a dialog, and any other exception passes
            /// back to Revit.
            /// </summary>
            public void Execute(UIApplication app)
            {
                try
                {
                    ExecuteFunc(app);
                }
                catch (Autodesk.Revit.Exceptions.ApplicationException ex)
                {
                    TaskDialog.Show("AnnotationCleanp", ex.Message);
                }
            }

            private void ExecuteFunc(UIApplication app)
            {
                // Removed first, so the document can accept a new request even when this run
                // returns early or throws.
                PendingHandlers.Remove(this);
                if (DocumentClosed)
                {
                    AnnotationCleanupApplication.ShowErrorDialog("Document closed since the task was request. Can't apply changes.");
                    return;
                }
                else if (DocumentChanged)
                {
                    AnnotationCleanupApplication.ShowInformationDialog("Document has changed since task was requested. Attempting to continue, wish me luck!");
                }
                var doc = TargetView.Document;

                // All new tags go into one transaction, so they commit and undo together.
                using (Transaction transaction = new Transaction(doc, AnnotationCleanup.Properties.Resources.String_TagAsReference))
                {
                    transaction.Start();
                    foreach (var (targetHostIdKey, refHostIdValue) in Mapping)
                    {
                        // Only matched reference hosts that carried a tag in the reference view
                        // produce a tag.
                        if (RefHostIdToTagId.ContainsKey(refHostIdValue))
                        {
                            var tag = doc.GetElement(this.RefHostIdToTagId[refHostIdValue]) as IndependentTag;
                            var newHost = doc.GetElement(targetHostIdKey);
                            var oldHost = doc.GetElement(refHostIdValue);
                            if (tag != null)
                            {
                                var placePoint = tag.TagHeadPosition;
                                // The tag head's offset from the reference host's center is
                                // reapplied at the target host's center. For example, head (10,5),
                                // reference center (8,5) and target center (20,7) give (22,7),
                                // with Z then taken from the target view origin.
                                var diff = placePoint - GetHostBoundingBoxCenter(this.ReferenceView, oldHost.Id);
                                var relLocAdjusted = GetHostBoundingBoxCenter(this.TargetView, newHost.Id) + diff;
                                relLocAdjusted = new XYZ(relLocAdjusted.X, relLocAdjusted.Y, this.TargetView.Origin.Z);
                                // Creates the tag by category on the new host with the old tag's
                                // leader flag and orientation, then copies its type. The head
                                // position is set again after the type change.
                                var newTag = IndependentTag.Create(doc, this.TargetView.Id, new Autodesk.Revit.DB.Reference(newHost), tag.HasLeader, TagMode.TM_ADDBY_CATEGORY, tag.TagOrientation, relLocAdjusted);
                                newTag.ChangeTypeId(tag.GetTypeId());
                                newTag.TagHeadPosition = relLocAdjusted;
                                // The rotation angle is copied only for tags oriented along any
                                // model direction.
                                if (newTag.TagOrientation == TagOrientation.AnyModelDirection)
                                {
                                    newTag.RotationAngle = tag.RotationAngle;
                                }
                            }
                        }
                    }
                    transaction.Commit();
                }
            }

            /// <summary>
            /// The name Revit shows for this external event handler.
            /// </summary>
            public string GetName()
            {
                return "Tag as Refernce";
            }
        }
    }
}
