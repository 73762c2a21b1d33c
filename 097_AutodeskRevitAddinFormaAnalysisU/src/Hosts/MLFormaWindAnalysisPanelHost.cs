/*
 * Connects a browser panel to the Revit model for a wind analysis. The panel's script calls the
 * public methods on this class to fetch scene geometry and to push analysis results back. Geometry
 * is built per tag as GLB bytes and cached under a lock. The script must first call
 * GetObjectByTagSize to build and cache a payload, then read it in ranges with GetObjectsByTag.
 * Results arrive as packed floats. Convert splits them into overlapping row bins, each bin is
 * triangulated in parallel, and the drawing is queued back into the Revit API context for
 * DirectContext3DViewer. The analysis circle (center, radius and whether a center is set) is state
 * shared by the payload builder, the waiting graphics and the script calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using Autodesk.Revit.Addin.FormaAnalysisUI.Connections;
using Autodesk.Revit.Addin.FormaAnalysisUI.Core;
using Autodesk.Revit.Addin.FormaAnalysisUI.Core.Abstractions;
using Autodesk.Revit.Addin.FormaAnalysisUI.Geometry;
using Autodesk.Revit.Addin.FormaAnalysisUI.Hosts.HostImpl;
using Autodesk.Revit.DB;
using Autodesk.Revit.FCC.FormaAnalysis;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.Revit.UI;
using Autodesk.FCC.Abstractions;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using Autodesk.Revit.DB.Collaborate;
using AddInJournalClient;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Hosts
{
    /// <summary>
    /// COM visibility with an auto-dual interface lets the browser control call this object's
    /// public methods once it is registered as a host object, so every public member here can be
    /// called from script; internal members are for add-in code only.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class MLFormaWindAnalysisPanelHost
    {
        /// <summary>
        /// Supplies the document, browser, UI application and API context accessor, and most entry
        /// points return early when it is null or Disabled.
        /// </summary>
        MLFormaWindAnalysisPerDocConnection connection;
        IApiContextAccessor _apiContextAccessor;
        UIApplication _uiApplication;
        /// <summary>
        /// Passed to the scenario reference host as the event manager name that scenario change
        /// notifications go through.
        /// </summary>
        private static String _eventManager = "revitWindMLEventManager";
        /// <summary>
        /// Stays at the origin until SetAreaCenter runs; hasAreaData tells whether it holds a real
        /// center.
        /// </summary>
        XYZ areaCenter = XYZ.Zero;
        /// <summary>
        /// Read-only view of areaRadiusInternal, which AnalysisCircleRadiusUpdated overwrites with
        /// the value sent by the panel.
        /// </summary>
        double areaRadius => areaRadiusInternal;
        double areaRadiusInternal = 150.0; // Default radius
        /// <summary>
        /// False means no circle center is set yet. The blocking-volume payload then derives one,
        /// and SetWaitingGraphicsOnMain draws nothing.
        /// </summary>
        bool hasAreaData = false;

        private ScenarioReferenceHostV1Impl ScenarioReferenceHostImpl;
        
        /// <summary>
        /// Guards payloadsByTag, which is used from the script's calls and from the invalidation
        /// methods.
        /// </summary>
        readonly object payloadLock = new object();
        /// <summary>
        /// Maps the exact tag the script asked for to the bytes built for it. GetObjectsByTag reads
        /// from here, so a tag must be sized before it can be read.
        /// </summary>
        readonly Dictionary<string, byte[]> payloadsByTag = new Dictionary<string, byte[]>();

        /// <summary>
        /// Drops every cached payload whose key contains the given tag as a substring, so the tag
        /// "terrain" also drops a key such as "terrain_2".
        /// </summary>
        internal void InvalidateGeometry(string sceneObjectTag)
        {
            // An empty tag is contained in every string, so without this guard the substring match
            // would clear the whole cache.
            if (string.IsNullOrWhiteSpace(sceneObjectTag))
                return;

            lock (payloadLock)
            {
                // The matching keys are copied to a list first because the dictionary cannot be
                // changed while its keys are being enumerated.
                var keysToRemove = payloadsByTag.Keys.Where(key => key.Contains(sceneObjectTag)).ToList();

                foreach (var key in keysToRemove)
                    payloadsByTag.Remove(key);
            }
        }

        internal void InvalidateGeometry()
        {
            lock (payloadLock)
            {
                payloadsByTag.Clear();
            }
        }

        /// <summary>
        /// Setting the flag here stops the blocking-volume payload from replacing a center that was
        /// already placed.
        /// </summary>
        internal void SetAreaCenter(XYZ circleCenter)
        {
            hasAreaData = true;
            areaCenter = circleCenter;
        }

        internal (XYZ, double, bool) GetDocumentData()
        {
            return (areaCenter, areaRadius, hasAreaData);
        }

        /// <summary>
        /// One run of consecutive rows of result points. Neighbouring bins share a boundary row,
        /// and the two shared counts give how many points the first and last rows hold. Triangles
        /// are filled in later by the triangulation task.
        /// </summary>
        private class ConvertReturnBin
        {
            public List<XYZ> points;
            public List<double> values;
            public int sharedFirstRowCount;
            public int sharedLastRowCount;
            public List<int> triangles;
        }

        /// <summary>
        /// Converted result: the bins plus value range, bounds and color scale, which are the same
        /// for all bins so every bin is colored on one scale.
        /// </summary>
        private class ConvertReturn
        {
            public List<ConvertReturnBin> bins;
            public double minValue;
            public double maxValue;
            public Outline boundingBox;
            public Utils.ColorData colorData;
        }

        /// <summary>
        /// Builds the host and registers it under the name "FormaAnalysisWindMLHostBridge" whenever
        /// the control asks for host objects. Once the browser reports it is initialized, the proxy
        /// script is injected. Both handlers capture the same instance.
        /// </summary>
        internal static MLFormaWindAnalysisPanelHost SetupMLFormaWindAnalysisPanelHost(MLFormaWindAnalysisPerDocConnection connection, WebBrowserControl browserControl)
        {
            var mlPanelHost = new MLFormaWindAnalysisPanelHost(connection);
            browserControl.RegisterHostObjects += (_, e) =>
            {
                e.RegisterHostObject("FormaAnalysisWindMLHostBridge", mlPanelHost);
            };
            browserControl.IsBrowserInitializedChanged += async (_, e) =>
            {
                if (e.IsBrowserInitialized)
                    await Utils.Inject(browserControl, "MLHostProxyV1.js");
            };
            return mlPanelHost;
        }
        /// <summary>
        /// Private so that instances come only from SetupMLFormaWindAnalysisPanelHost. The scenario
        /// provider is null when the connection has no UI application.
        /// </summary>
        private MLFormaWindAnalysisPanelHost(MLFormaWindAnalysisPerDocConnection connection)
        {
            this.connection = connection;
            _apiContextAccessor = connection.GetApiContextAccessor();
            _uiApplication = connection.GetUIApplication();

            var scenarioProvider = _uiApplication?.Application.GetInternalExtendedApiService<IFormaConnectedUIProvider>();

            ScenarioReferenceHostImpl = new ScenarioReferenceHostV1Impl(connection.GetDocument(), connection.GetBrowser(), _eventManager, scenarioProvider);
        }
        /// <summary>
        /// Reads the current scenario synchronously and pushes it to the panel through the scenario
        /// reference host.
        /// </summary>
        public void FireScenarioChangedEvent()
        {
            ScenarioReferenceHostImpl.NotifyScenarioReferenceChanged(ScenarioReferenceHostImpl.GetScenarioSync());
        }

        public Task<String> GetScenarioReference()
        {
            return ScenarioReferenceHostImpl.GetScenarioReference();
        }

        public bool EnableJSLogging()
        {
            return Utils.EnableJSLogging();
        }

        /// <summary>
        /// Rebuilds the payload on every call and stores it under the exact tag, even when it is
        /// empty, so a later GetObjectsByTag sees the same bytes whose length is returned here. The
        /// payload is built outside the lock, and only the store is locked.
        /// </summary>
        public Task<int> GetObjectByTagSize(string sceneObjectTag)
        {
            byte[] payload = PayloadForTag(sceneObjectTag) ?? Array.Empty<byte>();

            lock (payloadLock)
            {
                payloadsByTag[sceneObjectTag] = payload;
            }

            return Task.FromResult(payload.Length);
        }

        /// <summary>
        /// Returns one slice of a payload cached by GetObjectByTagSize. An uncached tag, a start
        /// outside the payload, or a non-positive length gives an empty array.
        /// </summary>
        public Task<byte[]> GetObjectsByTag(string sceneObjectTag, int start, int length)
        {
            byte[] payload;

            lock (payloadLock)
            {
                // The array reference is taken under the lock. If a later GetObjectByTagSize
                // replaces the entry, this call keeps copying from the array it already has.
                if (!payloadsByTag.TryGetValue(sceneObjectTag, out payload) || payload == null)
                    return Task.FromResult(Array.Empty<byte>());
            }

            if (start < 0 || start >= payload.Length || length <= 0)
                return Task.FromResult(Array.Empty<byte>());

            // Clamps the slice to the bytes left. With a 1000-byte payload, start 900 and length
            // 256, only 100 bytes are returned.
            length = int.Min(length, payload.Length - start);
            byte[] chunk = new byte[length];
            Array.Copy(payload, start, chunk, 0, length);

            return Task.FromResult(chunk);
        }

        /// <summary>
        /// Builds the GLB bytes for a tag, chosen by substring. A tag containing "blockingVolume"
        /// is checked first, so it wins over "terrain". Any other tag, and any failed document
        /// check, gives an empty array.
        /// </summary>
        private byte[] PayloadForTag(string sceneObjectTag)
        {
            if (string.IsNullOrWhiteSpace(sceneObjectTag))
                return Array.Empty<byte>();
            
            if (connection == null)
                return Array.Empty<byte>();
            
            if (connection.GetDocument() == null)
                return Array.Empty<byte>();

            if (connection.Disabled)
                return Array.Empty<byte>();

            if (!Utils.IsDocumentValid(connection.GetDocument()))
                return Array.Empty<byte>();

            // Editors of the collaborate component are cleared before geometry is read from the
            // document.
            CollaborateInitialionInterface.clearAllEditors();

            // A timestamp down to hundredths of a second, used as the output folder name passed to
            // the GLB builder, together with the folder of the current journal file.
            var outputDirName = DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss_ff");
            var journalFolder = Path.GetDirectoryName(_uiApplication.Application.RecordingJournalFilename);
            // The angle of the project position at the origin. It rotates the built geometry, and
            // the default circle center, to true north.
            var projectToNorthAngle = connection.GetDocument().ActiveProjectLocation.GetProjectPosition(XYZ.Zero).Angle;

            if (sceneObjectTag.Contains("blockingVolume"))
            {
                XYZ maxTriangleSize = new XYZ();
                var cachedMesh = GlbFormat.GetCachedGLBData(connection.GetDocument(), RepresentationType.WIND_DESIGNER_MESH_BLOCKING).ToList();

                // Get a design mesh for the blocking volume
                var meshes = MeshCreator.GetMeshesFromBuildingEnvelope(connection.GetDocument(), out maxTriangleSize, useBlockingVolumeForFilter: true);
                // An empty result is returned only when both the fresh meshes and the cached GLB
                // data are empty. Otherwise the builder gets both, even if the fresh list is null
                // or empty.
                if (meshes.Item1 == null || meshes.Item1.Count == 0)
                {
                    if (cachedMesh.Count == 0)
                    {
                        // Queued onto the API context: it closes the editor and clears shown
                        // results, so the panel does not keep showing stale graphics.
                        ClearGraphicsOnError();
                        return Array.Empty<byte>();
                    }
                }

                var payload = GlbFormat.BuildGlbFromMesh(meshes.Item1, projectToNorthAngle, cachedMesh, "blocking", false, outputDirName, journalFolder);
                // The 2D lines are taken from the blocking GLB in Revit coordinates and kept on
                // the connection. ShowAnalysisResult reads them to smooth mesh boundaries, so this
                // payload has to be built before results arrive for the lines to be there.
                var lines2d = BlockingGeometryLines2D.FromBlockingGlb(payload, Utils.TransformFormaToRevit(connection.GetDocument()));
                connection.SetBlockingGeometryLines(lines2d);
                
                // The center is derived only when none is set, rotating the out point about Z by
                // the north angle, so a center the user placed is kept.
                if (!hasAreaData)
                {
                    SetAreaCenter(Transform.CreateRotation(XYZ.BasisZ, projectToNorthAngle).OfPoint(maxTriangleSize));
                }

                return payload;
            }

            if (sceneObjectTag.Contains("terrain"))
            {
                var cachedMesh = GlbFormat.GetCachedGLBData(connection.GetDocument(), RepresentationType.WIND_DESIGNER_MESH).ToList();
                int minCount = 0;

                var meshes = MeshCreator.GetMeshesForTerrain(connection.GetDocument(), ref minCount, true, null, null);
                if (meshes.Item1 == null || meshes.Item1.Count == 0)
                {
                    if (cachedMesh.Count == 0)
                    {
                        ClearGraphicsOnError();
                        return Array.Empty<byte>();
                    }
                }

                // The terrain GLB is built with reversed set to true, unlike the blocking one,
                // from the fresh terrain meshes and the cached terrain data.
                var payload = GlbFormat.BuildGlbFromMesh(meshes.Item1, projectToNorthAngle, cachedMesh, "terrain", reversed: true, outputDirName, journalFolder);
                return payload;
            }

            return Array.Empty<byte>();
        }

        /// <summary>
        /// Decodes packed records of x, y, z and value, transforms each point to Revit, and groups
        /// the points into rows. A new row starts whenever y changes, since points are expected
        /// ordered by row. Rows are then packed into bins of about maxPointsPerBin points, where
        /// each bin also holds the first row of the next bin. skipEveryNPoints is a stride over the
        /// records: with 2, every other record is read.
        /// </summary>
        static ConvertReturn Convert(byte[] array, Transform transform, int skipEveryNPoints, int maxPointsPerBin)
        {
            int arrayElementSize = 4 * 4; //4 bytes per float, 4 floats per point
            // A byte count that is not a whole number of 16-byte records gives no bins and a
            // placeholder outline; 100 bytes, for example, leaves 4 over.
            if ((array.Length % arrayElementSize) != 0)
                return new ConvertReturn
                {
                    bins = new List<ConvertReturnBin>(),
                    minValue = 0.0,
                    maxValue = 0.0,
                    boundingBox = new Outline(XYZ.Zero, new XYZ(10, 10, 10))
                };

            double minValue = double.MaxValue;
            double maxValue = double.MinValue;
            XYZ min = null;
            XYZ max = null;

            var count = array.Length / arrayElementSize;
            var points = new List<XYZ>();
            var values = new List<double>();
            var binEndIndexes = new List<int>();
            double previousElevation = 0.0;
            for (int i = 0; i < count; i += skipEveryNPoints)
            {
                float x = BitConverter.ToSingle(array, i * arrayElementSize + 0 * 4);
                float y = BitConverter.ToSingle(array, i * arrayElementSize + 1 * 4);

                // Seeding the previous row key from the first point keeps the first point from
                // opening an empty row.
                if (i ==0)
                {
                    previousElevation = y;
                }

                float z = BitConverter.ToSingle(array, i * arrayElementSize + 2 * 4);
                float value = BitConverter.ToSingle(array, i * arrayElementSize + 3 * 4);
                
                if (value < minValue)
                    minValue = value;
                if (value > maxValue) maxValue = value;

                var p = transform.OfPoint(new XYZ(x, y, z));
                min = Utils.Min(p, min);
                max = Utils.Max(p, max);

                // binEndIndexes gets the exclusive end index of the row that just ended, taken
                // before the current point is added. Rows of 3, 3 and 2 points give 3, 6 and then
                // 8 from the final add below.
                if (!AnalysisUtils.AlmostEqual(y, previousElevation))
                {
                    binEndIndexes.Add(points.Count);
                    previousElevation = y;
                }

                points.Add(p);
                values.Add(value);
            }

            binEndIndexes.Add(points.Count);
            if (binEndIndexes.Count == 0)
                return new ConvertReturn
                {
                    bins = new List<ConvertReturnBin>(),
                    minValue = 0.0,
                    maxValue = 0.0,
                    boundingBox = new Outline(XYZ.Zero, new XYZ(10, 10, 10))
                };

            // The bounds are padded 10 units below and above in Z around the transformed points.
            var result = new ConvertReturn
            {
                bins = new List<ConvertReturnBin>(),
                minValue = minValue,
                maxValue = maxValue,
                boundingBox = new Outline(min + XYZ.BasisZ * -10, max + XYZ.BasisZ * 10)
            };

            // lastBinEndIndex is the first point index of the current bin, and
            // lastNotSplitBinEndIndex is the position in binEndIndexes of that bin's first row.
            int lastBinEndIndex = 0;
            int lastNotSplitBinEndIndex = 0;
            
            for (int binEndIndex = 0; binEndIndex < binEndIndexes.Count; binEndIndex++)
            {
                int binVertexCount = binEndIndexes[binEndIndex] - lastBinEndIndex;
                
                // A bin is closed at the first row that brings its count to the limit, and that
                // row is included. With rows of 3000 points and a limit of 8000, rows 0 to 2 (9000
                // points) form the first bin, and the next bin starts again at row 2.
                if (binVertexCount >= maxPointsPerBin && (binEndIndex == 0 || binEndIndex > lastNotSplitBinEndIndex))
                {
                    result.bins.Add(new ConvertReturnBin
                    {
                        points = points.Slice(lastBinEndIndex, binVertexCount),
                        values = values.Slice(lastBinEndIndex, binVertexCount),
                        sharedFirstRowCount = binEndIndexes[lastNotSplitBinEndIndex] - lastBinEndIndex,
                        sharedLastRowCount = binEndIndex > lastNotSplitBinEndIndex ? binEndIndexes[binEndIndex] - binEndIndexes[binEndIndex - 1] : binVertexCount,
                    });

                    if (binEndIndex > 0)
                    {
                        // The next bin starts at the beginning of the row just included, so
                        // consecutive bins share that row for seamless triangulation.
                        lastBinEndIndex = binEndIndexes[binEndIndex - 1];
                        lastNotSplitBinEndIndex = binEndIndex;
                        // Decrementing here means the same row index is tested again against the
                        // new start. A single row at or above the limit, once it becomes the
                        // start, is not emitted alone but grows with the following rows.
                        binEndIndex--;  //redo same bin to get remaining points
                    }
                    else
                    {
                        //The first bin is larger than maxPointsPerBin, so we can't determine what is the maximum size of a row
                        result.bins = new List<ConvertReturnBin>();
                        // When the very first row already reaches the limit, any bin is discarded
                        // and the final bin below takes every point as one bin.
                        lastBinEndIndex = 0;
                        lastNotSplitBinEndIndex = 0;
                        break;
                    }
                }
            }

            // The remaining rows become the last bin. Its shared counts are clamped to its size,
            // and with a single row both equal the whole bin.
            var lastBinSize = binEndIndexes.Count > 0 ? binEndIndexes[binEndIndexes.Count - 1] - lastBinEndIndex : 0;
            result.bins.Add(new ConvertReturnBin
            {
                points = points.Slice(lastBinEndIndex, lastBinSize),
                values = values.Slice(lastBinEndIndex, lastBinSize),
                sharedFirstRowCount = Math.Min(binEndIndexes[lastNotSplitBinEndIndex] - lastBinEndIndex, lastBinSize),
                sharedLastRowCount = binEndIndexes.Count > 1 ? Math.Min(binEndIndexes[binEndIndexes.Count - 1] - binEndIndexes[binEndIndexes.Count - 2], lastBinSize) : lastBinSize,
            }); 

            return result;
        }

        /// <summary>
        /// Hands every bin to the viewer with the shared value range, color scale and bounds, then
        /// registers the servers and redraws all open views. Callers run it in the API context
        /// after clearing earlier data.
        /// </summary>
        private void ShowResults(UIApplication uiApp, Document document, ConvertReturn data)
        {
            foreach (var bin in data.bins)
                DirectContext3DViewer.SetData(document, bin.points, bin.triangles, bin.values, data.minValue, data.maxValue, data.colorData, data.boundingBox);
            DirectContext3DViewer.RegisterServers();
            
            var uiDoc = new UIDocument(document);
            if (uiDoc != null)
            {
                uiDoc.UpdateAllOpenViews();
            }
            // A journal event named after the connection's journaling id is written once the
            // results are shown.
            if (connection != null)
                AddInJournalClient.JournalWriter.WriteAsyncEvent($"FormaWindMLShowResults{connection.GetJournalingId()}", 
                    () => { }, -1);
        }

        /// <summary>
        /// Draws the analysis patch as a translucent terrain surface in the selection color and
        /// returns the center used, or the origin when nothing is drawn. It reads the document and
        /// views, so it runs inside the API context, as SetWaitingGraphics does. The areaCenter
        /// parameter hides the field of the same name.
        /// </summary>
        internal XYZ SetWaitingGraphicsOnMain(TerrainDataFromDocumentInCircle terrainDataProvider, bool useAreaCenter, XYZ areaCenter, XYZ pointerLineStart, XYZ pointerLineEnd, int id=int.MaxValue)
        {
            var uiDoc = new UIDocument(connection.GetDocument());
            if (uiDoc == null)
                return XYZ.Zero;

            if (!uiDoc.IsValidObject)
                return XYZ.Zero;

            // Without a circle center set, nothing is drawn, even when a center is passed in.
            if (!hasAreaData)
                return XYZ.Zero;

            var snappedPointerCenter = XYZ.Zero;
            List<XYZ> points;
            List<int> triangles;

            // In pointer mode the patch is taken around the point where the pointer line snaps to
            // the terrain, and that snapped point is returned; otherwise it is taken around the
            // given center.
            if (!useAreaCenter)
            {
                (points, triangles) = terrainDataProvider.Get(pointerLineStart, pointerLineEnd, areaRadius, out snappedPointerCenter);
            }
            else
            {
                (points, triangles) = terrainDataProvider.Get(areaCenter, areaRadius, true);
            }

            if (points.Count==0 || triangles.Count==0)
                return XYZ.Zero;

            XYZ min = null;
            XYZ max = null;
            var transform = Utils.TransformFormaToRevit(connection.GetDocument());
            // One pass moves the points into Revit coordinates and gathers their bounds; ToList
            // forces the lambda to run before min and max are used.
            points = points.Select(x => {
                var t = transform.OfPoint(x);
                min = Utils.Min(t, min);
                max = Utils.Max(t, max);
                return t;
            }).ToList();
            var selectionColor = ColorOptions.GetColorOptions().SelectionColor;
            DirectContext3DViewer.SetData(connection.GetDocument(), points, triangles, selectionColor, 180, new Outline(min, max), id);
            DirectContext3DViewer.RegisterServers();
            uiDoc.UpdateAllOpenViews();

            if (!useAreaCenter)
                return snappedPointerCenter;
            else
                return areaCenter;
        }

        /// <summary>
        /// Queues, on the API context, a clear of the viewer slot int.MaxValue followed by the
        /// waiting patch around the given center, then a redraw and a journal event. The radius
        /// used is the field, read inside SetWaitingGraphicsOnMain.
        /// </summary>
        internal void SetWaitingGraphics(XYZ areaCenter, double areaRadius, int id = int.MaxValue)
        {
            _apiContextAccessor.ExecuteInApiContext(iuiApp =>
            {
                if (connection.GetDocument() == null || !connection.GetDocument().IsValidObject || connection.Disabled)
                    return;

                var outputDirName = DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss_ff");
                var journalFolder = Path.GetDirectoryName(_uiApplication.Application.RecordingJournalFilename);

                var dataCollectionProvider = new TerrainDataFromDocumentInCircle(connection.GetDocument(), outputDirName, journalFolder);

                DirectContext3DViewer.ClearData(connection.GetDocument(), int.MaxValue);
                SetWaitingGraphicsOnMain(dataCollectionProvider, true, areaCenter, XYZ.Zero, XYZ.Zero, id);

                var uiDoc = new UIDocument(connection.GetDocument());
                if (uiDoc == null)
                    return;

                if (!uiDoc.IsValidObject)
                    return;

                uiDoc.UpdateAllOpenViews();
                if (connection != null)
                    AddInJournalClient.JournalWriter.WriteAsyncEvent($"FormaWindMLWaiting{connection.GetJournalingId()}",
                            () => { }, -1);
            });
        }

        /// <summary>
        /// Queued on the API context. The editor is closed before any connection check, so it
        /// closes even when the document is gone; results are cleared only for a valid document.
        /// </summary>
        internal void ClearGraphicsOnError()
        {
            _apiContextAccessor.ExecuteInApiContext(iuiApp =>
            {
                FormaUIMLManager.CloseEditorIfOpened();

                if (connection == null) return;
                var document = connection.GetDocument();
                if (document == null) return;
                if (!document.IsValidObject) return;
                var uiDoc = new UIDocument(connection.GetDocument());
                if (uiDoc == null) return;
                if (!uiDoc.IsValidObject) return;

                connection.ClearResults();
                uiDoc.UpdateAllOpenViews();

                if (connection != null)
                    AddInJournalClient.JournalWriter.WriteAsyncEvent($"FormaWindMLClearGraphicsOnError{connection.GetJournalingId()}",
                            () => { }, -1);
            });
        }

        /// <summary>
        /// ShowAnalysisResult is triggered by the browser when running the analysis is successful.
        /// analyzedPointsArray is an array of bytes that represents the points in packed floats that were sent from the browser, and
        /// colorScaleObj is the Colors JSON obj {"type":"color-stops","stops":[[3.3,"rgba(48,18,59,255)",[0.0038]],...]}
        /// </summary>
        public Task ShowAnalysisResult(Object analyzedPointsArrayObj, String colorScaleObj)
        {
            if (connection == null || connection.GetDocument() == null)
            {
                return Task.CompletedTask;
            }

            if (connection != null && connection.Disabled)
            {
                return Task.CompletedTask;
            }

            // Script arrays arrive as object arrays; anything else is treated like an empty
            // result.
            Object[] analyzedPointsArray = null;
            if (analyzedPointsArrayObj != null)
                analyzedPointsArray = analyzedPointsArrayObj as Object[];

            // An empty result only clears the viewer and redraws, with no conversion.
            if (analyzedPointsArray == null || analyzedPointsArray.Length == 0)
            {
                _apiContextAccessor.ExecuteInApiContext(iuiApp =>
                {
                    DirectContext3DViewer.ClearData(connection.GetDocument(), int.MaxValue);
                    var uiDoc = new UIDocument(connection.GetDocument());
                    if (uiDoc != null)
                    {
                        uiDoc.UpdateAllOpenViews();
                    }
                });
                return Task.CompletedTask;
            }

            Autodesk.Revit.ApplicationServices.Application application = _uiApplication.Application;

            // The scheduler is captured here, on the calling context, because the worker tasks
            // below have no synchronization context to return to.
            var scheduler = TaskScheduler.FromCurrentSynchronizationContext();
            // Conversion and triangulation run off the calling thread, and the call returns at
            // once; the results are drawn later.
            Task.Run(() =>
            {
                if (connection == null || connection.GetDocument() == null || connection.Disabled)
                    return;

                // Each element is unboxed as an int and narrowed to a byte before decoding, using
                // a stride of 1 and at most 8000 points per bin.
                ConvertReturn data = Convert(analyzedPointsArray.Select(x => (Byte)(int)x).ToArray(), Utils.TransformFormaToRevit(connection.GetDocument()), 1, 8000);
                data.colorData = Utils.ColorDataFromString(colorScaleObj);

                var blockingGeometryLines = connection.GetBlockingGeometryLines();
                
                int finishedBins = 0;
                int totalBins = data.bins.Count;
                foreach (var bin in data.bins)
                {
                    if (bin.points == null || bin.points.Count == 0)
                        continue;
                    
                    // Each bin is triangulated in its own long-running task; bins share no point
                    // lists, so they can be processed side by side.
                    Task.Factory.StartNew(() =>
                        {
                            //Note we parallelize to reduce the triangulation time by nBins times
                            float segmentLength;
                            bin.triangles = Utils.DelaunayTriangulation2D(bin.points, false, out segmentLength);
                            
                            // The shared first and last row counts tell the smoothing which
                            // boundary rows border the neighbouring bins, and the blocking lines
                            // read earlier limit the expanded boundary.
                            Utils.SmoothAndExpandMeshBoundary2D(bin.points, bin.triangles, segmentLength, bin.sharedFirstRowCount, bin.sharedLastRowCount, blockingGeometryLines);
                            
                            // A bin that finds the connection gone or disabled returns before
                            // counting itself, so no drawing is scheduled.
                            if (connection == null || connection.GetDocument() == null || connection.Disabled)
                                return;

                            // The task whose count reaches the number of bins queues the drawing
                            // on the captured scheduler, which then enters the API context.
                            Interlocked.Increment(ref finishedBins);

                            if (finishedBins >= totalBins)
                            {
                                var task = new Task(() =>
                                {
                                    _apiContextAccessor.ExecuteInApiContext(iuiApp =>
                                    {
                                        if (connection == null || connection.GetDocument() == null || !connection.GetDocument().IsValidObject || connection.Disabled)
                                            return;

                                        // Slot int.MaxValue, used by the waiting patch, is cleared
                                        // right before results are drawn, so the patch is replaced
                                        // by the results.
                                        DirectContext3DViewer.ClearData(connection.GetDocument(), int.MaxValue);
                                        ShowResults(_uiApplication, connection.GetDocument(), data);
                                    });
                                });

                                task.Start(scheduler);
                            }
                        },
                        CancellationToken.None,
                        TaskCreationOptions.DenyChildAttach | TaskCreationOptions.RunContinuationsAsynchronously | TaskCreationOptions.LongRunning,
                        TaskScheduler.Default);
                }
            });

            return Task.CompletedTask;
        }

        /// <summary>
        /// UpdateAnalysisStateSuccess is triggered by the browser when the analysis is successfully finished.
        ///  Uses analyzedPointsArray to get the data related to the outcome of the simulation and colorScaleObj to specify the legend colors to apply.
        /// </summary>
        /// <param name="analyzedPointsArrayObj">analyzedPointsArray is an array of bytes that represents the points in packed floats that were sent from the browser</param>
        /// <param name="colorScaleObj">colorScaleObj is the Colors JSON obj {"type":"color-stops","stops":[[3.3,"rgba(48,18,59,255)",[0.0038]],...]}</param>
        /// <returns></returns>
        public Task UpdateAnalysisStateSuccess(Object analyzedPointsArrayObj, String colorScaleObj)
        {
            return ShowAnalysisResult(analyzedPointsArrayObj, colorScaleObj);
        }

        /// <summary>
        /// UpdateAnalysisStateRunning is triggered by the browser when the analysis has started executing. 
        /// It clears existing analysis results and shows the analysis area.
        /// </summary>
        /// <returns></returns>
        public Task UpdateAnalysisStateRunning()
        {
            // The editor is closed first, then the waiting patch is drawn at the current center
            // and radius; the API work is queued, not finished, when this returns.
            FormaUIMLManager.CloseEditorIfOpened();
            SetWaitingGraphics(areaCenter, areaRadius, int.MaxValue);
            return Task.CompletedTask;
        }
        
        /// <summary>
        /// UpdateAnalysisStateError is triggered by the browser when the analysis has failed executing. 
        /// </summary>
        /// <returns></returns>
        public Task UpdateAnalysisStateError()
        {
            FormaUIMLManager.CloseEditorIfOpened();
            ClearGraphicsOnError();
            
            return Task.CompletedTask;
        }

        /// <summary>
        /// GetGeolocation is an exposed method that will provide the current Project's lat and long.
        /// </summary>
        /// <returns>A Task that contains the serialized coordinates.</returns>
        public Task<string> GetGeolocation()
        {
            // These fallback strings are returned when there is no connection or document.
            if (connection == null) return Task.FromResult("{longitude: 0, latitude: 0 }");
            if (connection.GetDocument() == null) return Task.FromResult("{longitude: 0, latitude: 0 }");
            // Site coordinates are stored in radians and turned into degrees; 0.7854 becomes about
            // 45.
            var latitude = connection.GetDocument().SiteLocation.Latitude * 180 / Math.PI;
            var longitude = connection.GetDocument().SiteLocation.Longitude * 180 / Math.PI;
            
            if (double.IsNaN(latitude) || double.IsInfinity(latitude) || 
                double.IsNaN(longitude) || double.IsInfinity(longitude))
            {
                // NaN or infinite coordinates give an empty object rather than numbers that could
                // not be formatted.
                return Task.FromResult("{}");
            }

            // Invariant formatting keeps the decimal point a '.' whatever the user's culture.
            var result = Task.FromResult("{" +
                FormattableString.Invariant($"\"longitude\":{longitude},") +
                FormattableString.Invariant($"\"latitude\": {latitude}") +
                "}");
            return result;
        }

        /// <summary>
        /// GetAnalysisCircle is an exposed method that will provide the values of analysis circle
        /// </summary>
        /// <returns>A serialized circle coordinates and circle area values as Task<string></returns>
        public Task<string> GetAnalysisCircle()
        {
            var latitude = connection.GetDocument().SiteLocation.Latitude * 180 / Math.PI;
            var longitude = connection.GetDocument().SiteLocation.Longitude * 180 / Math.PI;
            // The blocking-volume payload is built only for its side effects here: it sets the
            // center when it is missing and stores the blocking lines. The bytes are discarded.
            if(hasAreaData == false)
                PayloadForTag("blockingVolume");    //fills hasAreaData, if it has no data, it will use the area center from the design mesh 

            return Task.FromResult(AnalysisUtils.GenerateCircleString(areaCenter.X, areaCenter.Y, latitude, longitude));
        }
        /// <summary>
        /// Clearing the flag makes the next blocking-volume build or GetAnalysisCircle call compute
        /// the center again; the old center stays until then.
        /// </summary>
        internal void ResetAnalysisCirclePosition()
        {
            hasAreaData = false;
        }
        /// <summary>
        /// PlaceAnalysisCircleCenter is an exposed method that will start mode to select circle center
        /// </summary>
        /// <returns></returns>
        public Task PlaceAnalysisCircleCenter()
        {
            // Starts the center placement editor on the connection; nothing happens when there is
            // no connection.
            connection?.StartEditor();
            return Task.CompletedTask;
        }

        /// <summary>
        /// AnalysisCircleRadiusUpdated will update areaRadius and finishes circle selection mode
        /// </summary>
        /// <param name="newArea">new selected circle area</param>
        /// <returns></returns>
        public Task AnalysisCircleRadiusUpdated(double newArea)
        {
            // The value is stored as the radius exactly as received, and closing the editor ends
            // placement mode.
            areaRadiusInternal = newArea;
            FormaUIMLManager.CloseEditorIfOpened();
            return Task.CompletedTask;
        }
    }
}
