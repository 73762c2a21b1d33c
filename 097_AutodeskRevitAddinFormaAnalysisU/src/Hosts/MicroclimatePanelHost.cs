/*
 * Bridges a browser panel and a Revit document for a microclimate analysis. The browser script
 * calls this object's public methods through COM. Scene geometry reaches the page in two steps: a
 * size request builds the GLB payload for a tag and caches it, then chunked reads return slices of
 * that cached buffer. Analysis results arrive as a byte array of float quadruples, which are
 * converted to Revit points and split into row-aligned bins. Each bin is triangulated on a
 * background task, and the drawing happens in the Revit API context through DirectContext3DViewer.
 * The class also keeps the analysis circle's center and radius, which are used for waiting
 * graphics while a run is in progress and for the circle string sent to the page.
 */
using System;
using System.Runtime.InteropServices;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Addin.FormaAnalysisUI.Core;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI.Events;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using System.IO;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autodesk.Revit.Addin.FormaAnalysisUI.Connections;
using System.Threading;
using Autodesk.Revit.FCC.FormaAnalysis;
using Autodesk.FCC.Abstractions;
using System.Linq;
using Autodesk.Revit.Addin.FormaAnalysisUI.Geometry;
using Autodesk.Revit.Addin.FormaAnalysisUI.Hosts.HostImpl;
using Autodesk.Revit.FCC.FormaConnected;
using AddInJournalClient;
using Autodesk.Revit.DB.Collaborate;
using Line = Autodesk.Revit.DB.Line;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Hosts
{
    /// <summary>
    /// COM visibility with an auto-dual class interface lets the browser control call the public
    /// methods of the instance registered in SetupMicroclimatePanelHost.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class MicroclimatePanelHost 
    {
        /// <summary>
        /// Event manager name handed to ScenarioReferenceHostV1Impl for scenario change
        /// notifications.
        /// </summary>
        private static string _eventManager = "revitMicroclimateEventManager";

        private MicroclimatePerDocConnection connection;

        private IApiContextAccessor _apiContextAccessor;
        private UIApplication _uiApplication;

        /// <summary>
        /// Stays at the origin with hasAreaData false until SetAreaCenter runs, either from the
        /// page or from the first blocking-volume payload.
        /// </summary>
        private XYZ areaCenter = XYZ.Zero;
        /// <summary>
        /// Default radius, replaced only by AnalysisCircleRadiusUpdated. The areaRadius property
        /// below is a read-only view of it.
        /// </summary>
        private double areaRadiusInternal = 150;
        private double areaRadius => areaRadiusInternal;
        private bool hasAreaData;

        private ScenarioReferenceHostV1Impl ScenarioReferenceHostImpl;
        private readonly object payloadLock = new object();
        /// <summary>
        /// Filled by GetObjectByTagSize, read by GetObjectsByTag and emptied by InvalidateGeometry.
        /// Every access goes through payloadLock because the browser calls may arrive on different
        /// threads.
        /// </summary>
        private readonly Dictionary<string, byte[]> payloadsByTag = new Dictionary<string, byte[]>();

        /// <summary>
        /// Invalidates geometry cache contents associated with the given scene object tag.
        /// </summary>
        /// <param name="sceneObjectTag">Scene object tag whose geometry cache entries should be invalidated.</param>
        internal void InvalidateGeometry(string sceneObjectTag)
        {
            if (string.IsNullOrWhiteSpace(sceneObjectTag))
            {
                return;
            }

            lock (payloadLock)
            {
                // Matching is by substring, so the tag "terrain" also removes a key such as
                // "terrain_2". Copying the keys with ToList first avoids changing the dictionary
                // while its key collection is being enumerated.
                var cacheKeysToRemove = payloadsByTag.Keys.Where((string key) => key.Contains(sceneObjectTag)).ToList();
                foreach (var cacheKey in cacheKeysToRemove)
                {
                    payloadsByTag.Remove(cacheKey);
                }
            }
        }

        /// <summary>
        /// Clears cached geometry containers for all scene object payloads.
        /// </summary>
        internal void InvalidateGeometry()
        {
            lock (payloadLock)
            {
                payloadsByTag.Clear();
            }
        }

        /// <summary>
        /// Sets the active analysis area center.
        /// </summary>
        /// <param name="circleCenter">
        /// New circle center in Revit coordinates.
        /// </param>
        internal void SetAreaCenter(XYZ circleCenter)
        {
            // Setting the flag stops PayloadForTag from overwriting this center with one derived
            // from the building envelope.
            hasAreaData = true;
            areaCenter = circleCenter;
        }

        /// <summary>
        /// Retrieves the cached document-derived area center and radius.
        /// </summary>
        /// <returns>
        /// A tuple containing the cached center point, radius, and indication of valid area data.
        /// </returns>
        internal (XYZ areaCenter, double areaRadius, bool hasAreaData) GetDocumentData()
        {
            // hasAreaData tells callers whether the center came from SetAreaCenter or is still the
            // initial origin.
            return (areaCenter, areaRadius, hasAreaData);
        }


        /// <summary>
        /// The constructor is private, so this factory is the only way to create a host. The page
        /// gets access to the host only once both browser events below have fired.
        /// </summary>
        internal static MicroclimatePanelHost SetupMicroclimatePanelHost(MicroclimatePerDocConnection connection, WebBrowserControl browserControl)
        {
            var mlPanelHost = new MicroclimatePanelHost(connection);

            browserControl.RegisterHostObjects += (_, e) =>
            {
                // The page script reaches this instance under the name
                // FormaMicroclimateHostBridge.
                e.RegisterHostObject("FormaMicroclimateHostBridge", mlPanelHost);
            };

            browserControl.IsBrowserInitializedChanged += async (_, e) =>
            {
                // The event also fires when the browser becomes uninitialized, and the script
                // injection is skipped in that case.
                if (!e.IsBrowserInitialized)
                    return;
                await Utils.Inject(browserControl, "MicroclimateHostProxyV1.js");
            };


            return mlPanelHost;
        }

        private MicroclimatePanelHost(MicroclimatePerDocConnection connection)
        {
            this.connection = connection;
            _apiContextAccessor = connection.GetApiContextAccessor();
            _uiApplication = connection.GetUIApplication();
            // If the connection has no UIApplication, the provider is null and is passed on to the
            // scenario host as null.
            var formaUIProvider = _uiApplication?.Application.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
            ScenarioReferenceHostImpl = new ScenarioReferenceHostV1Impl(connection.GetDocument(), connection.GetBrowser(), _eventManager, formaUIProvider);
        }

        public void FireScenarioChangedEvent()
        {
            // Reads the current scenario synchronously and pushes it to the page through the
            // scenario host.
            ScenarioReferenceHostImpl.NotifyScenarioReferenceChanged(ScenarioReferenceHostImpl.GetScenarioSync());
        }

        public Task<string> GetScenarioReference()
        {
            return ScenarioReferenceHostImpl.GetScenarioReference();
        }

        public bool EnableJSLogging()
        {
            return Utils.EnableJSLogging();
        }

        public Task<int> GetObjectByTagSize(string sceneObjectTag)
        {
            // The payload is rebuilt on every size request and replaces any cached bytes for the
            // tag. Later chunk reads therefore all see the same buffer until the next size request
            // or invalidation.
            var payload = PayloadForTag(sceneObjectTag) ?? Array.Empty<byte>();
            lock (payloadLock)
            {
                payloadsByTag[sceneObjectTag] = payload;
            }
            return Task.FromResult(payload.Length);
        }

        public Task<byte[]> GetObjectsByTag(string sceneObjectTag, int start, int length)
        {
            byte[] payload;
            lock (payloadLock)
            {
                // Returns nothing if GetObjectByTagSize has not been called for this exact tag
                // first.
                if (!payloadsByTag.TryGetValue(sceneObjectTag, out payload) || payload == null)
                {
                    return Task.FromResult(Array.Empty<byte>());
                }
            }

            // A negative start, a start at or past the end, or a non-positive length all yield an
            // empty array rather than an exception.
            if (start < 0 || start >= payload.Length || length <= 0)
            {
                return Task.FromResult(Array.Empty<byte>());
            }

            // Clamps the slice to the end of the payload. For example, a 1000-byte payload read
            // with start 900 and length 256 returns 100 bytes.
            length = Int32.Min(length, payload.Length - start);
            var slice = new byte[length];
            Array.Copy(payload, start, slice, 0, length);
            return Task.FromResult(slice);
        }

        private byte[] PayloadForTag(string sceneObjectTag)
        {
            // Each guard below yields an empty payload, and the page reads that as a size of zero.
            if (string.IsNullOrWhiteSpace(sceneObjectTag))
            {
                return Array.Empty<byte>();
            }

            if (connection == null)
            {
                return Array.Empty<byte>();
            }

            if (connection.GetDocument() == null)
            {
                return Array.Empty<byte>();
            }

            if (connection.Disabled)
            {
                return Array.Empty<byte>();
            }

            if (!Utils.IsDocumentValid(connection.GetDocument()))
            {
                return Array.Empty<byte>();
            }

            CollaborateInitialionInterface.clearAllEditors();

            var dateTimeNowString = System.DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss_ff");
            var recordingJournalPath = Path.GetDirectoryName(_uiApplication.Application.RecordingJournalFilename);
            // Rotation angle of the project position at the origin. It is used to rotate the
            // meshes into the GLB and to rotate the initial area center.
            var angle = connection.GetDocument().ActiveProjectLocation.GetProjectPosition(XYZ.Zero).Angle;

            // Tags are matched by substring. A tag containing both "blockingVolume" and "terrain"
            // takes this branch, because it is checked first.
            if (sceneObjectTag.Contains("blockingVolume"))
            {
                var min = new XYZ();
                var meshesAndGlbs = GlbFormat.GetCachedGLBData(connection.GetDocument(), RepresentationType.Envelope);
                var (meshes, outline) = MeshCreator.GetMeshesFromBuildingEnvelope(connection.GetDocument(), out min, true);
                // if we fail to get meshes we write an empty array out, the client will eventually time out and
                // write an error that the analysis failed to run
                if (meshes == null || meshes.Count == 0)
                {
                    // The method gives up only when both the freshly built meshes and the cached
                    // GLB data are empty. If either one has content, the GLB is built from what
                    // exists.
                    if (meshesAndGlbs.Count == 0)
                    {
                        ClearGraphicsOnError();
                        return Array.Empty<byte>();
                    }
                }

                var bufferOut = GlbFormat.BuildGlbFromMesh(meshes, angle, meshesAndGlbs, "blocking", false, dateTimeNowString, recordingJournalPath);

                // update blocking path
                connection.SetBlockingGeometryLines(BlockingGeometryLines2D.FromBlockingGlb(bufferOut, Utils.TransformFormaToRevit(connection.GetDocument())));
                
                // set initial area data if not set
                if (!hasAreaData)
                {
                    // The minimum corner of the envelope, rotated about Z by the project angle,
                    // becomes the default circle center only when no center has been set yet.
                    SetAreaCenter(Transform.CreateRotation(XYZ.BasisZ, angle).OfPoint(min));
                }

                return bufferOut;
            }

            if (sceneObjectTag.Contains("terrain"))
            {
                var meshesAndGlbs = GlbFormat.GetCachedGLBData(connection.GetDocument(), RepresentationType.GeneratedSurface);

                var numberOfPoints = 0;
                var (meshes, outline) = MeshCreator.GetMeshesForTerrain(connection.GetDocument(), ref numberOfPoints, true);
                
                if (meshes == null || meshes.Count == 0)
                {
                    if (meshesAndGlbs.Count == 0)
                    {
                        ClearGraphicsOnError();
                        return Array.Empty<byte>();
                    }
                }


                var bufferOut = GlbFormat.BuildGlbFromMesh(meshes, angle, meshesAndGlbs, "terrain", true, dateTimeNowString, recordingJournalPath);

                return bufferOut;
            }

            // Tags that match neither branch produce an empty payload.
            return Array.Empty<byte>();
        }

        /// <summary>
        /// A run of consecutive point rows from the result grid. The first and last rows are shared
        /// with the neighbouring bins, and the two counts give the number of points in each of
        /// those rows. The triangles field is filled later on a background task.
        /// </summary>
        class ConvertReturnBin
        {
            public List<XYZ> points;
            public List<double> values;
            public int sharedFirstRowCount;
            public int sharedLastRowCount;
            public List<int> triangles;
        }

        class ConvertReturn
        {
            public List<ConvertReturnBin> bins;

            public double minValue;
            public double maxValue;
            public Outline boundingBox;
            public Utils.ColorData colorData;
        }

        /// <summary>
        /// Each input record is 16 bytes: x, y, z and the value, each as a 32-bit float. If the
        /// array length is not a multiple of 16, the method returns no bins and a placeholder box
        /// of 10 by 10 by 10 units.
        /// </summary>
        private static ConvertReturn Convert(byte[] array, Transform transform, int skipEveryNPoints, int maxPointsPerBin)
        {
            int pointSize = sizeof(float) + sizeof(float) + sizeof(float) + sizeof(float);
            if (array.Length % pointSize != 0) // convert to x, y, z, value
            {
                return new ConvertReturn() { bins = new List<ConvertReturnBin>(), minValue = 0, maxValue = 0, boundingBox = new Outline(XYZ.Zero, new XYZ(10, 10, 10)) };
            }

            double min = Double.MaxValue;
            double max = Double.MinValue;
            XYZ localMin = null;
            XYZ localMax = null;

            int numberOfPoints = array.Length / pointSize;

            var points = new List<XYZ>();
            var values = new List<double>();

            var pointRowBoundaries = new List<int>();

            double refY = 0; // row representation for 3x2 measuring

            // parse bytes to XYZ + value
            for (int i = 0; i < numberOfPoints; i = i + skipEveryNPoints)
            {
                var x = (double)BitConverter.ToSingle(array, i * pointSize);
                var y = (double)BitConverter.ToSingle(array, i * pointSize + 4);
                if (i == 0)
                    refY = y;
                var z = (double)BitConverter.ToSingle(array, i * pointSize + 2 * 4);
                var value = (double)BitConverter.ToSingle(array, i * pointSize + 3 * 4);


                if (value < min)
                {
                    min = value;
                }
                if (value > max)
                {
                    max = value;
                }

                var xyz = transform.OfPoint(new XYZ(x, y, z));
                localMin = Utils.Min(xyz, localMin);
                localMax = Utils.Max(xyz, localMax);
                // A new row begins whenever y differs from the previous row's y, and the boundary
                // stored is the index in points where that row starts. For example, y values 0, 0,
                // 0, 1, 1 give boundaries [3], and then [3, 5] after the loop.
                if (!AnalysisUtils.AlmostEqual(y, refY))
                {
                    pointRowBoundaries.Add(points.Count);
                    refY = y;
                }
                points.Add(xyz);
                values.Add(value);
            }

            // The final boundary marks the end of the last row, so that every row has both a start
            // and an end in the list.
            pointRowBoundaries.Add(points.Count); // needed so we detect the end of the last row in the slicing code below

            if (pointRowBoundaries.Count == 0)
            {
                return new ConvertReturn() { bins = new List<ConvertReturnBin>(), minValue = 0, maxValue = 0, boundingBox = new Outline(XYZ.Zero, new XYZ(10, 10, 10)) };
            }

            // The bounding box covers the transformed points, padded by 10 units below and above
            // in Z.
            var returnData = new ConvertReturn() { bins = new List<ConvertReturnBin>(), minValue = min, maxValue = max, boundingBox = new Outline(localMin + XYZ.BasisZ * -10, localMax + XYZ.BasisZ * 10) };

            int sliceStart = 0;
            int prevSliceStart = 0;

            // Rows are added to the current slice until its size reaches maxPointsPerBin. At that
            // point a bin is emitted that includes the row which crossed the limit, so a bin can
            // hold more than the limit. The next slice starts at the beginning of the last row in
            // the emitted bin, so neighbouring bins overlap by one row. For example, with four
            // rows of 3000 points and a limit of 8000, the boundaries are [3000, 6000, 9000,
            // 12000]. The first bin covers points 0 to 9000, and the last bin covers 6000 to
            // 12000, with 3000 shared points at each side.
            for (int i = 0; i < pointRowBoundaries.Count; i++)
            {
                var size = pointRowBoundaries[i] - sliceStart;
                if (size >= maxPointsPerBin)
                {
                    returnData.bins.Add(new ConvertReturnBin() 
                    { 
                        points = points.Slice(sliceStart, size), 
                        values = values.Slice(sliceStart, size),
                        sharedFirstRowCount = pointRowBoundaries[prevSliceStart] - sliceStart,
                        sharedLastRowCount = i > prevSliceStart ? pointRowBoundaries[i] - pointRowBoundaries[i - 1] : size
                    });
                    // A step back is possible only when an earlier boundary lies inside the
                    // current slice. Decrementing i re-tests the same boundary against the new,
                    // later sliceStart.
                    if (i > 0 && pointRowBoundaries[i - 1] > sliceStart)
                    {
                        sliceStart = pointRowBoundaries[i - 1];
                        prevSliceStart = i;
                        --i;
                    }
                    else
                    {
                        // We ran into a single point row whose size is greater than maxBinSize, so we cannot add this geom to any bins.
                        // We will return an empty mesh bin in this scenario.
                        returnData.bins = new List<ConvertReturnBin>();
                        sliceStart = 0;
                        prevSliceStart = 0;
                        break;
                    }
                }
            }

            // Whatever remains after the last emitted bin goes into the final bin. The shared row
            // counts are clamped so they never exceed that bin's size.
            var lastBinSize = pointRowBoundaries.Count > 0 ? pointRowBoundaries[pointRowBoundaries.Count - 1] - sliceStart : 0;
            returnData.bins.Add(new ConvertReturnBin() 
            { 
                points = points.Slice(sliceStart, lastBinSize), 
                values = values.Slice(sliceStart, lastBinSize),
                sharedFirstRowCount = Math.Min(pointRowBoundaries[prevSliceStart] - sliceStart, lastBinSize), 
                sharedLastRowCount = pointRowBoundaries.Count > 1 ? Math.Min(pointRowBoundaries[pointRowBoundaries.Count - 1] - pointRowBoundaries[pointRowBoundaries.Count - 2], lastBinSize) : lastBinSize 
            });

            return returnData;
        }

        /// <summary>
        /// Runs in the API context after the previous data has been cleared. Each bin is handed to
        /// the viewer with the shared value range, colours and bounding box, so all bins are
        /// coloured on one scale.
        /// </summary>
        private void ShowResults(UIApplication uiApp, Document document, ConvertReturn data)
        {   
            foreach (var bin in data.bins)
            {
                DirectContext3DViewer.SetData(document, bin.points, bin.triangles, bin.values, data.minValue, data.maxValue, data.colorData, data.boundingBox);
            }

            DirectContext3DViewer.RegisterServers();
            
            // Trigger redraw
            var uiDocument = new UIDocument(document);
            // A journal event is written after the views are updated, tagged with the connection's
            // journaling id.
            if (uiDocument != null)
            {
                uiDocument.UpdateAllOpenViews();
            }

            if (connection != null)
            {
                JournalWriter.WriteAsyncEvent($"FormaMicroclimateShowResults{connection.GetJournalingId()}", () => { });
            }
        }

        /// <summary>
        /// Must run in the Revit API context; SetWaitingGraphics calls it from there. It returns
        /// the center that was used, or the origin if the document is invalid, no area data exists,
        /// or the terrain query returns no points or no indices. In this method areaCenter is the
        /// parameter, which hides the field of the same name.
        /// </summary>
        internal XYZ SetWaitingGraphicsOnMain(TerrainDataFromDocumentInCircle terrainDataProvider, bool useAreaCenter, XYZ areaCenter, XYZ pointerLineStart, XYZ pointerLineEnd, int id = int.MaxValue)
        {
            UIDocument uiDoc = new UIDocument(connection.GetDocument());
            if(uiDoc == null)
            {
                return XYZ.Zero;
            }
            if(!uiDoc.IsValidObject)
            {
                return XYZ.Zero;
            }
            if (!hasAreaData)
            {
                return XYZ.Zero;
            }

            var newAreaCenter = XYZ.Zero;
            List<XYZ> points;
            List<int> indices;
            // When useAreaCenter is false, the provider derives the center from the pointer line
            // and reports it through newAreaCenter.
            if (!useAreaCenter)
            {
                (points, indices) = terrainDataProvider.Get(pointerLineStart, pointerLineEnd, areaRadius, out newAreaCenter);
            }
            else
            {
                (points, indices) = terrainDataProvider.Get(areaCenter, areaRadius, true);
            }

            // no points means we cannot set graphics
            if (points.Count == 0 || indices.Count == 0)
            {
                return XYZ.Zero;
            }

            XYZ localMin = null;
            XYZ localMax = null;
            var transform = Utils.TransformFormaToRevit(connection.GetDocument());

            // Terrain points come back in Forma coordinates. They are converted to Revit
            // coordinates here, and the bounding box is accumulated in the same pass.
            points = points.Select(x =>
                                {
                                    var revitPoint = transform.OfPoint(x);
                                    localMin = Utils.Min(revitPoint, localMin);
                                    localMax = Utils.Max(revitPoint, localMax);
                                    return revitPoint;
                                } ).ToList();

            var color = ColorOptions.GetColorOptions().SelectionColor;
            // Drawn with the selection colour under the given id. The default id, int.MaxValue, is
            // the same id that ClearData uses elsewhere in this class.
            DirectContext3DViewer.SetData(connection.GetDocument(), points, indices, color, 180, new Outline(localMin, localMax), id);

            DirectContext3DViewer.RegisterServers();
            uiDoc.UpdateAllOpenViews();
            return useAreaCenter ? areaCenter : newAreaCenter;
        }

        /// <summary>
        /// Queues the work for the API context and returns at once. The center returned by
        /// SetWaitingGraphicsOnMain is not used here.
        /// </summary>
        internal void SetWaitingGraphics(XYZ areaCenter, double areaRadius, int id = int.MaxValue)
        {
            _apiContextAccessor.ExecuteInApiContext((IUIApplication iuiApp) =>
            {
                if (connection.GetDocument() == null || !connection.GetDocument().IsValidObject || connection.Disabled)
                {
                    return;
                }

                var dateTimeNowString = System.DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss_ff");
                var recordingJournalPath = Path.GetDirectoryName(_uiApplication.Application.RecordingJournalFilename);
                var terrainDataProvider = new TerrainDataFromDocumentInCircle(connection.GetDocument(), dateTimeNowString, recordingJournalPath);
                // The old data under id int.MaxValue is cleared before the terrain patch is drawn,
                // so only one waiting overlay remains.
                DirectContext3DViewer.ClearData(connection.GetDocument(), int.MaxValue);
                SetWaitingGraphicsOnMain(terrainDataProvider, true, areaCenter, XYZ.Zero, XYZ.Zero, id);
                UIDocument uiDoc = new UIDocument(connection.GetDocument());
                if(uiDoc == null)
                {
                    return;
                }
                if(!uiDoc.IsValidObject)
                {
                    return;
                }
                uiDoc.UpdateAllOpenViews();

                if (connection != null)
                {
                    JournalWriter.WriteAsyncEvent($"FormaMicroclimateWaiting{connection.GetJournalingId()}", () => { });
                }
            });
        }

        /// <summary>
        /// Queues the work for the API context. It closes any open editor, clears the connection's
        /// results and refreshes the views, and each null or invalid step ends it quietly.
        /// </summary>
        internal void ClearGraphicsOnError()
        {
            _apiContextAccessor.ExecuteInApiContext((IUIApplication iuiApp) =>
            {
                FormaUIMLManager.CloseEditorIfOpened();

                if (connection == null)
                {
                    return;
                }

                Document document = connection.GetDocument();
                if(document == null)
                {
                    return;
                }
                if(!document.IsValidObject)
                {
                    return;
                }

                UIDocument uiDoc = new UIDocument(connection.GetDocument());
                if(uiDoc == null)
                {
                    return;
                }
                if(!uiDoc.IsValidObject)
                {
                    return;
                }
                connection.ClearResults();
                uiDoc.UpdateAllOpenViews();

                if (connection != null)
                {
                    JournalWriter.WriteAsyncEvent($"FormaMicroclimateClearGraphicsOnError{connection.GetJournalingId()}", () => { });
                }
            });
        }

        /// <summary>
        /// Returns a completed task at once. With results present, the drawing happens later, after
        /// background triangulation finishes. A null or empty array clears the drawn data instead.
        /// </summary>
        public Task ShowAnalysisResult(object analyzedPointsArrayObj, string colorScaleObj)
        {
            if (connection == null)
            {
                return Task.CompletedTask;
            }

            if (connection.GetDocument() == null)
            {
                return Task.CompletedTask;
            }

            if (connection.Disabled)
            {
                return Task.CompletedTask;
            }

            if (analyzedPointsArrayObj == null || ((analyzedPointsArrayObj as object[]) == null || (analyzedPointsArrayObj as object[]).Length == 0   ) )
            {
                _apiContextAccessor.ExecuteInApiContext((IUIApplication iuiApp) =>
                {
                    DirectContext3DViewer.ClearData(connection.GetDocument(), int.MaxValue);
                    UIDocument uiDoc = new UIDocument(connection.GetDocument());
                    if(uiDoc != null)
                    {
                        uiDoc.UpdateAllOpenViews();
                    }
                 });
                return Task.CompletedTask;
            }
            else
            {
                var app = _uiApplication.Application;

                // Move the geometry conversion onto an Async stack because this task runs the meshing function.
                // The meshing function is potentially long until we can make it shorter
                var scheduler = TaskScheduler.FromCurrentSynchronizationContext();
                var analyzedPointsArray = analyzedPointsArrayObj as object[];

                Task.Run(() =>
                {
                    if (connection == null || connection.GetDocument() == null || connection.Disabled)
                        return;
                    // Each array element is a boxed int holding one byte of the float buffer. The
                    // buffer is converted with stride 1 and at most about 8000 points per bin, as
                    // traced in Convert.
                    var data = Convert(analyzedPointsArray.Select((x => (byte)(int)x)).ToArray(), Utils.TransformFormaToRevit(connection.GetDocument()), 1, 8000);
                    data.colorData = Utils.ColorDataFromString(colorScaleObj);
                    
                    // These are the blocking lines stored by the last blocking-volume payload.
                    // They are read once and shared by all bins.
                    var blockingGeometryLines = connection.GetBlockingGeometryLines();
                    int finishedBins = 0;
                    var totalBins = data.bins.Count;
                    foreach (var bin in data.bins)
                    {
                        if (bin.points == null || bin.points.Count == 0)
                            continue;
                        // Each non-empty bin is triangulated and smoothed on its own long-running
                        // task. The shared row counts let the smoothing treat overlapping edge
                        // rows consistently.
                        Task.Factory.StartNew( () =>
                        {
                            bin.triangles = Utils.DelaunayTriangulation2D(bin.points, false, out var maxSpan);
                            Utils.SmoothAndExpandMeshBoundary2D(bin.points, bin.triangles, maxSpan, bin.sharedFirstRowCount, bin.sharedLastRowCount, blockingGeometryLines);

                            if (connection == null || connection.GetDocument() == null || connection.Disabled)
                                return;
                            // The counter is shared across the bin tasks, so it is incremented
                            // atomically.
                            Interlocked.Increment(ref finishedBins);
                            if (finishedBins >= totalBins)
                            {

                                // The task that sees all bins finished queues the drawing on the
                                // captured scheduler, and that task in turn enters the API
                                // context. There the data is cleared and redrawn only if the
                                // document is still valid and the connection is still enabled.
                                var doubleClasRemoval = new Task(() => _apiContextAccessor.ExecuteInApiContext((IUIApplication uiApp) =>
                                {
                                    if (connection == null || connection.GetDocument() == null || !connection.GetDocument().IsValidObject || connection.Disabled)
                                        return;
                                    DirectContext3DViewer.ClearData(connection.GetDocument(), int.MaxValue);
                                    ShowResults(_uiApplication, connection.GetDocument(), data);
                                }));
                                doubleClasRemoval.Start(scheduler);
                            }
                        }, 
                        System.Threading.CancellationToken.None, 
                        TaskCreationOptions.LongRunning | TaskCreationOptions.DenyChildAttach | TaskCreationOptions.RunContinuationsAsynchronously, 
                        TaskScheduler.Default);
                    }

                });

            }

            return Task.CompletedTask;
        }

        public Task UpdateAnalysisStateSuccess(object analyzedPointsArrayObj, string colorScaleObj)
        {
            
            
            // Success is handled exactly like a plain result display.
            return ShowAnalysisResult(analyzedPointsArrayObj, colorScaleObj);
        }

        public Task UpdateAnalysisStateRunning()
        {
            FormaUIMLManager.CloseEditorIfOpened();
            // Draws the waiting overlay at the stored center and current radius while the analysis
            // runs.
            SetWaitingGraphics(areaCenter, areaRadius);
            return Task.CompletedTask;
        }

        public Task UpdateAnalysisStateError()
        {
            FormaUIMLManager.CloseEditorIfOpened();
            ClearGraphicsOnError();
            return Task.CompletedTask;
        }


        public Task<string> GetGeolocation()
        {
            if (connection == null)
            {
                return Task.FromResult("{longitude: 0, latitude: 0 }");
            }
            if (connection.GetDocument() == null)
            {
                return Task.FromResult("{longitude: 0, latitude: 0 }");
            }

            // SiteLocation stores radians, so the values are converted to degrees. For example,
            // 0.5 rad is about 28.65°.
            var latitude = connection.GetDocument().SiteLocation.Latitude * 180 / Math.PI;
            var longitude = connection.GetDocument().SiteLocation.Longitude * 180 / Math.PI;
            // A non-finite coordinate yields an empty object.
            if (Double.IsNaN(latitude) || Double.IsInfinity(latitude) || Double.IsNaN(longitude) || Double.IsInfinity(longitude))
            {
                return Task.FromResult("{}");
            }

            // Invariant formatting keeps the decimal separator as a period in every culture.
            var returnValue = "{" + FormattableString.Invariant($"\"longitude\":{longitude},") + FormattableString.Invariant($"\"latitude\": {latitude}") + "}";
            return Task.FromResult(returnValue);
        }

        public Task<string> GetAnalysisCircle()
        {
            var latitude = connection.GetDocument().SiteLocation.Latitude * 180 / Math.PI;
            var longitude = connection.GetDocument().SiteLocation.Longitude * 180 / Math.PI;

            // PayloadForTag is called here only for its side effects. It sets a default center and
            // updates the blocking lines, and the GLB bytes are discarded.
            if (!hasAreaData)
            {
                PayloadForTag("blockingVolume");
            }

            // Only the X and Y of the center are sent, together with the site latitude and
            // longitude in degrees.
            return Task.FromResult(AnalysisUtils.GenerateCircleString(areaCenter.X, areaCenter.Y, latitude, longitude));
        }

        internal void ResetAnalysisCirclePosition()
        {
            // Clearing the flag lets the next blocking-volume payload or GetAnalysisCircle call
            // set a new default center.
            hasAreaData = false;
        }

        public Task PlaceAnalysisCircleCenter()
        {
            // Starts the connection's editor, through which the user places the center. The call
            // is skipped when there is no connection.
            connection?.StartEditor();
            return Task.CompletedTask;
        }

        public Task AnalysisCircleRadiusUpdated(double newArea)
        {
            // The incoming value becomes the radius used by the waiting graphics and returned by
            // GetDocumentData.
            areaRadiusInternal = newArea;
            FormaUIMLManager.CloseEditorIfOpened();
            return Task.CompletedTask;
        }
    }
}
