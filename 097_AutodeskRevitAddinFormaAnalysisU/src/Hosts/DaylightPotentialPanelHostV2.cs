/*
 * Serves a web panel's daylight potential analysis through a COM-visible bridge object. The panel
 * polls for a scene manifest and point-set info, fetches geometry chunks and sample points over a
 * shared buffer, and publishes result states that are painted onto the Revit model with
 * DirectContext3D. Polls that find dirty caches start a two-phase build on the Revit API context.
 * Phase one packs blocking and terrain chunks and leaves its collected source in inProgress. Phase
 * two tessellates that source into the analysis mesh and sample points. Scene id and revision
 * counters are bumped on invalidation, so requests, builds and paints aimed at older inputs are
 * refused or left dirty.
 */
using Autodesk.FCC.Abstractions;
using Autodesk.Revit.Addin.FormaAnalysisUI.Connections;
using Autodesk.Revit.Addin.FormaAnalysisUI.Core.Abstractions;
using Autodesk.Revit.Addin.FormaAnalysisUI.Geometry;
using Autodesk.Revit.Addin.FormaAnalysisUI.Hosts.HostImpl;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Collaborate;
using Autodesk.Revit.FCC.FormaAnalysis;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.Revit.UI;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Hosts
{
    /// <summary>
    /// The daylight potential panel host over the shared buffer channel.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class DaylightPotentialPanelHostV2
    {
        /// <summary>
        /// Upper bound for a values buffer: 1 &lt;&lt; 28 is 268,435,456 bytes. RequestValuesBuffer
        /// refuses anything above it and anything at or below zero.
        /// </summary>
        private const int MaxValuesBytes = 1 << 28;
        private readonly DaylightPotentialPerDocConnection connection;
        private readonly IApiContextAccessor apiContextAccessor;
        private readonly UIApplication uiApplication;
        /// <summary>
        /// Carries chunk bytes, point data and values between this host and the panel; it is
        /// created per host and disposed in Dispose.
        /// </summary>
        private readonly SharedBufferChannel channel;
        /// <summary>
        /// Guards the scene id, revisions, dirty flags, buildInFlight, chunks, points, mesh,
        /// colorData and inProgress, which are read from panel calls and written from builds on the
        /// API context.
        /// </summary>
        private readonly object cacheLock = new object();

        // The identity RequestChunk and RequestPointData test what they were handed against.
        private string sceneId = Guid.NewGuid().ToString("N");
        /// <summary>
        /// Bumped by both invalidations. Phase one compares the value it captured at its start
        /// against this one to decide whether its result is still current.
        /// </summary>
        private int geometryRevision;
        private int pointsRevision;
        /// <summary>
        /// Both start dirty, so the panel's first poll always answers empty and starts a build.
        /// </summary>
        private bool geometryDirty = true;
        private bool pointsDirty = true;
        /// <summary>
        /// Set by StartBuild and cleared by the finished phase, or by Queue's continuation when
        /// dispatch fails, so at most one phase is queued at a time.
        /// </summary>
        private bool buildInFlight;

        /// <summary>
        /// Keyed by chunk name. Only non-empty blocking and terrain chunks are stored, so the
        /// manifest lists zero, one or two entries.
        /// </summary>
        private readonly Dictionary<string, SceneChunk> chunks = new Dictionary<string, SceneChunk>();
        private SamplePointSet points;
        private TessellatedAnalysisMesh mesh;

        /// <summary>
        /// The per-chunk DirectContext3D data from the last rebuilt paint, in display-chunk order
        /// with unpainted chunks skipped. Its count is checked against the number of drawable
        /// chunks before recolouring.
        /// </summary>
        private readonly List<DirectContext3DPerDocumentData> painted = new List<DirectContext3DPerDocumentData>();
        private TessellatedAnalysisMesh paintedMesh;
        private Document paintedDocument;
        /// <summary>
        /// True only when the last rebuild dropped no triangle. A paint that hid unmeasured
        /// triangles cannot be recoloured in place later.
        /// </summary>
        private bool paintedWholeMesh;
        private Utils.ColorData colorData;

        // At most one interim paint marshalled onto the API context at a time.
        private int interimInFlight;

        // The run's own tally, reported when profiling is on.
        private int paintsDrawn;
        private int interimsDropped;
        private double runReadMs;
        private double runQueueMs;
        private double runDrawMs;
        private double runRenderMs;
        private Stopwatch runWatch;

        // Reference scenario members.
        Autodesk.Revit.Addin.FormaAnalysisUI.Hosts.HostImpl.ScenarioReferenceHostV1Impl ScenarioReferenceHostImpl;

        /// <summary>
        /// Poll counts and the wait clock for profiling. They are reset by the build phase that
        /// answers them.
        /// </summary>
        private int manifestPolls;
        private int pointInfoPolls;
        private Stopwatch pollWatch;

        // Phase 1's work, held until phase 2 reads it. Cleared on every invalidation.
        private BuildInProgress inProgress;

        /// <summary>
        /// Creates the host and wires it to the browser. The bridge object is registered under the
        /// name the injected script looks for, and the proxy script is injected once the browser
        /// reports it is initialised.
        /// </summary>
        internal static DaylightPotentialPanelHostV2 SetupDaylightPotentialPanelHostV2(DaylightPotentialPerDocConnection connection, WebBrowserControl browserControl)
        {
            var host = new DaylightPotentialPanelHostV2(connection, browserControl);

            browserControl.RegisterHostObjects += new EventHandler<RegisterHostObjectsEventArgs>((_, e) =>
                e.RegisterHostObject("FormaDaylightPotentialHostBridge", host));

            browserControl.IsBrowserInitializedChanged += async (_, e) =>
            {
                // The event also fires when the browser stops being initialised; only the rising
                // edge injects the script.
                if (!e.IsBrowserInitialized)
                {
                    return;
                }

                await Utils.Inject(browserControl, "DaylightPotentialHostProxyV2.js");
            };

            return host;
        }

        /// <summary>
        /// Takes the API context accessor, UI application and document from the per-document
        /// connection, and opens a shared buffer channel on the same browser control.
        /// </summary>
        private DaylightPotentialPanelHostV2(DaylightPotentialPerDocConnection connection, WebBrowserControl browserControl)
        {
            this.connection = connection;
            apiContextAccessor = connection.GetApiContextAccessor();
            uiApplication = connection.GetUIApplication();
            channel = new SharedBufferChannel(browserControl);

            // Reference scenario host registration.
            IFormaConnectedUIProvider icuiProvider = uiApplication?.Application.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
            // With no UI application, the provider handed to the scenario host is null.
            ScenarioReferenceHostImpl = new ScenarioReferenceHostV1Impl(connection.GetDocument(), connection.GetBrowser(), eventManager, icuiProvider);

            // With profiling on, perf lines are mirrored into this channel's log, and
            // DirectContext3D timing is switched on for every paint's render tally.
            if (DaylightPerf.Enabled)
            {
                DaylightPerf.Mirror = channel.Log;
                DirectContext3DProfile.Enabled = true;
                DaylightPerf.Line("profiling on for the r2 daylight potential host");
            }
        }

        /// <summary>
        /// Called from the panel script; it forwards the shared logging switch.
        /// </summary>
        public bool EnableJSLogging()
        {
            return Utils.EnableJSLogging();
        }

        /// <summary>
        /// Reports only whether profiling is on; nothing is switched here.
        /// </summary>
        public bool EnableProfiling()
        {
            return DaylightPerf.Enabled;
        }

        /// <summary>
        /// Empty while the scene is being rebuilt or is not usable - the caller polls again.
        /// </summary>
        public Task<string> GetSceneManifest()
        {
            // An unusable document answers empty without starting a build.
            if (!Usable())
            {
                return Task.FromResult(string.Empty);
            }

            lock (cacheLock)
            {
                // The manifest is only served once phase one has stored chunks for the current
                // geometry revision.
                if (!geometryDirty)
                {
                    // Chunks are sorted by ordinal name, so "blocking" always comes before
                    // "terrain". The panel sees a stable order for the same scene, and each name
                    // comes with the signature it must echo back.
                    return Task.FromResult(JsonSerializer.Serialize(new
                    {
                        sceneId,
                        revision = geometryRevision,
                        origin = s_origin,
                        chunks = chunks.Values.OrderBy(chunk => chunk.Name, StringComparer.Ordinal)
                            .Select(chunk => new { name = chunk.Name, signature = chunk.Signature }).ToArray()
                    }));
                }
            }

            // Reaching here means geometry is dirty. The poll is counted, and StartBuild either
            // queues phase one or does nothing while a phase is already running.
            NotePoll(ref manifestPolls);
            StartBuild();
            return Task.FromResult(string.Empty);
        }

        public Task RequestChunk(string requestId, string scene, string name, string signature)
        {
            SceneChunk chunk = null;

            // All four parts of the identity are checked under the lock, so a concurrent
            // invalidation cannot slip between the checks.
            lock (cacheLock)
            {
                // The identity has to test out: a chunk for the old scene or an earlier revision would be drawn as the new one.
                if (!geometryDirty && scene == sceneId && name != null
                    && chunks.TryGetValue(name, out SceneChunk cached) && cached.Signature == signature)
                {
                    chunk = cached;
                }
            }

            // A null name, a stale scene id, a changed signature or dirty geometry all land here.
            // The panel gets a failure for its request id rather than bytes.
            if (chunk == null)
            {
                channel.PostFailure(requestId, $"chunk \"{name}\" is no longer what was announced");
                return Task.CompletedTask;
            }

            // The chunk writes itself into the buffer the channel opens at its byte length; the
            // write happens outside the lock.
            channel.Post(requestId, chunk.ByteLength, chunk.WriteTo);
            return Task.CompletedTask;
        }

        public Task<string> GetPointSetInfo()
        {
            if (!Usable())
            {
                return Task.FromResult(string.Empty);
            }

            lock (cacheLock)
            {
                // Point info is served once phase two has run for the current revision. This holds
                // even when the point set is null, such as after a failed phase two.
                if (!pointsDirty)
                {
                    return Task.FromResult(JsonSerializer.Serialize(new { sceneId, revision = pointsRevision, origin = s_origin }));
                }
            }

            NotePoll(ref pointInfoPolls);
            StartBuild();
            return Task.FromResult(string.Empty);
        }

        public Task RequestPointData(string requestId, string scene, int revision)
        {
            SamplePointSet served;
            bool current;

            lock (cacheLock)
            {
                // The point set is captured together with the check, so the data sent is the one
                // that matched the revision.
                current = !pointsDirty && scene == sceneId && revision == pointsRevision;
                served = points;
            }

            if (!current)
            {
                channel.PostFailure(requestId, "the point set has moved on");
                return Task.CompletedTask;
            }

            // A null point set is answered with a 4-byte buffer whose only int is zero.
            if (served == null)
            {
                // Nothing to send is answered with an empty point set.
                channel.Post(requestId, 4, destination => Marshal.WriteInt32(destination, 0, 0));
            }
            else
            {
                channel.Post(requestId, served.ByteLength, served.WriteTo);
            }

            return Task.CompletedTask;
        }

        public Task SetDisplay(string colorScale)
        {
            // The colour scale is parsed outside the lock, and only the swap is locked. Draw reads
            // it at the next paint; nothing is redrawn here.
            Utils.ColorData data = Utils.ColorDataFromString(colorScale);
            lock (cacheLock)
            {
                colorData = data;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Opens the panel's values buffer at the size it names. A size that cannot be one is refused.
        /// </summary>
        public Task RequestValuesBuffer(string requestId, int bytes)
        {
            // For example, 0, -4 or 300,000,000 bytes are refused with a failure, while 4,000
            // bytes opens a buffer.
            if (bytes <= 0 || bytes > MaxValuesBytes)
            {
                channel.PostFailure(requestId, $"{bytes} is not a usable size for a values buffer");
                return Task.CompletedTask;
            }
            channel.PostValuesBuffer(requestId, bytes);
            return Task.CompletedTask;
        }

        public Task Publish(string stateJson)
        {
            PublishedState state;
            try
            {
                // A malformed state is journalled and ignored; nothing on screen changes.
                state = JsonSerializer.Deserialize<PublishedState>(stateJson);
            }
            catch (Exception exception)
            {
                AddInJournalClient.JournalWriter.WriteError($"Could not read a published daylight potential state: {exception.Message}");
                return Task.CompletedTask;
            }

            // The JSON literal null deserialises to a null state, which is ignored.
            if (state == null)
            {
                return Task.CompletedTask;
            }

            // Any other status, or none, is ignored.
            switch (state.status)
            {
                case "interim":
                case "field":
                    Paint(state);
                    break;
                case "running":
                    StartRunTally();
                    break;
                case "failed":
                    AddInJournalClient.JournalWriter.WriteError($"The daylight potential micro-app reported {state.category} ({state.code}): {state.detail}");
                    ClearGraphics();
                    break;
                case "cleared":
                    ClearGraphics();
                    break;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// The panel's own state carries the identity of the inputs its results were computed from. One that does not
        /// match the scene and points revision this host holds now is not drawn.
        /// </summary>
        private void Paint(PublishedState state)
        {
            // Interim and field states paint the same way. They differ only in interim throttling
            // and in whether the run totals are reported afterwards.
            bool interim = state.status == "interim";

            lock (cacheLock)
            {
                // Only the scene id and the points revision are compared. A state traced against
                // an earlier point set would index values against the wrong mesh.
                if (state.traced == null || state.traced.sceneId != sceneId || state.traced.pointsRevision != pointsRevision)
                {
                    return;
                }
            }

            // One interim paint in flight; further interims are dropped while it runs.
            if (interim && Interlocked.Exchange(ref interimInFlight, 1) == 1)
            {
                // The dropped interim is counted for the run tally and not retried. A later
                // interim or the field state redraws.
                Interlocked.Increment(ref interimsDropped);
                return;
            }

            (int regenerated, double renderMs, long mintedTicks) pending = DirectContext3DProfile.Enabled
                ? DirectContext3DProfile.Take() : default;
            // The DirectContext3D tally is taken before this paint, so it holds renders since the
            // previous paint.
            Stopwatch stage = DaylightPerf.Start();
            // Values are read on the calling thread before marshalling, so the API context only
            // does the drawing.
            List<double> values = ReadValues(state.count);
            double readMs = DaylightPerf.Elapsed(stage);
            if (values == null)
            {
                // The interim slot must be released on this early exit too, or every later interim
                // would be dropped.
                if (interim)
                {
                    Interlocked.Exchange(ref interimInFlight, 0);
                }
                return;
            }

            Stopwatch queued = DaylightPerf.Start();
            // Drawing and the perf report run on the API context, because DirectContext3D and the
            // views are touched there.
            apiContextAccessor.ExecuteInApiContext((IUIApplication iuiApp) =>
            {
                double queueMs = DaylightPerf.Elapsed(queued);
                PaintCost cost = Draw(values);
                ReportPaint(state.status, interim, readMs, queueMs, cost, pending);
            }).ContinueWith(dispatch =>
            {
                // The slot is released after the marshalled paint has finished or faulted, so the
                // next interim can go through.
                if (interim)
                {
                    Interlocked.Exchange(ref interimInFlight, 0);
                }
                if (dispatch.IsFaulted)
                {
                    AddInJournalClient.JournalWriter.WriteError("Daylight potential paint did not complete: " + dispatch.Exception?.GetBaseException().Message);
                }
            });
        }

        /// <summary>
        /// Resets the per-run totals when the panel reports a run has started; without profiling
        /// nothing is kept.
        /// </summary>
        private void StartRunTally()
        {
            if (!DaylightPerf.Enabled)
            {
                return;
            }
            paintsDrawn = 0;
            Interlocked.Exchange(ref interimsDropped, 0);
            runReadMs = 0;
            runQueueMs = 0;
            runDrawMs = 0;
            runRenderMs = 0;
            runWatch = Stopwatch.StartNew();
            DaylightPerf.Line("run started");
        }

        /// <summary>
        /// Reports a paint's timings after the drawing, and the run's totals after the final paint.
        /// </summary>
        private void ReportPaint(string status, bool interim, double readMs, double queueMs, PaintCost cost, (int regenerated, double renderMs, long mintedTicks) pending)
        {
            if (!DaylightPerf.Enabled)
            {
                return;
            }
            // Draw returns an undrawn cost on every early exit, so those paints are logged but
            // left out of the totals.
            if (!cost.Drawn)
            {
                DaylightPerf.Line($"paint {status}: nothing drawn, read={DaylightPerf.Ms(readMs)} queue={DaylightPerf.Ms(queueMs)}");
                return;
            }
            // Render time adds what was rendered since the previous paint to what was rendered
            // during this paint's view update.
            paintsDrawn++;
            runReadMs += readMs;
            runQueueMs += queueMs;
            runDrawMs += cost.TotalMs;
            runRenderMs += pending.renderMs + cost.ImmediateRenderMs;
            DaylightPerf.Line(
                $"paint#{paintsDrawn} {status} ({(cost.Reused ? "recoloured" : "rebuilt")}): " +
                $"read={DaylightPerf.Ms(readMs)} queue={DaylightPerf.Ms(queueMs)} " +
                $"minmax={DaylightPerf.Ms(cost.MinMaxMs)} slice={DaylightPerf.Ms(cost.SliceMs)}({cost.Chunks} chunks) " +
                $"triangles={DaylightPerf.Ms(cost.TrianglesMs)} setdata={DaylightPerf.Ms(cost.SetDataMs)} " +
                $"clear={DaylightPerf.Ms(cost.ClearMs)} register={DaylightPerf.Ms(cost.RegisterMs)} " +
                $"update={DaylightPerf.Ms(cost.UpdateMs)} draw={DaylightPerf.Ms(cost.TotalMs)} | " +
                $"render: during update {cost.ImmediateRegenerated} chunks {DaylightPerf.Ms(cost.ImmediateRenderMs)}, " +
                $"since previous paint {pending.regenerated} chunks {DaylightPerf.Ms(pending.renderMs)}");
            // Only a field paint closes the run; interims stop after their own line.
            if (interim)
            {
                return;
            }
            // CompareExchange with equal values is an atomic read of the drop count, which interim
            // Paint calls increment from other threads.
            int dropped = Interlocked.CompareExchange(ref interimsDropped, 0, 0);
            var wall = DaylightPerf.Ms(runWatch);
            DaylightPerf.Line($"run finished: {paintsDrawn} paints (expected 6), {dropped} interims dropped (expected 0), " +
                              $"host {wall} wall " +
                              $"[read {DaylightPerf.Ms(runReadMs)} queue {DaylightPerf.Ms(runQueueMs)} " +
                              $"draw {DaylightPerf.Ms(runDrawMs)} render {DaylightPerf.Ms(runRenderMs)}]");
        }

        /// <summary>
        /// Reads the published values from the shared buffer and widens them to doubles.
        /// </summary>
        private List<double> ReadValues(int count)
        {
            // A zero or negative count reads nothing and the paint is abandoned.
            if (count <= 0)
            {
                return null;
            }

            Stopwatch stage = DaylightPerf.Start();
            var floats = new float[count];
            // Reads count floats from the values buffer. When the read fails, available reports
            // how large the shared buffer was, or zero.
            bool read = channel.TryReadValues(floats, count, out long available);
            double copied = DaylightPerf.Elapsed(stage);
            if (!read)
            {
                if (available != 0)
                {
                    // A size short of the announced count is noted rather than swallowed.
                    AddInJournalClient.JournalWriter.WriteError($"Daylight potential published {count} values, past the {available} bytes it was given.");
                }
                return null;
            }
            // The stage watch is reused to time the widening. It is null-checked because the perf
            // helpers are used with null watches throughout.
            stage?.Restart();
            var values = new List<double>(count);
            foreach (float value in floats)
            {
                values.Add(value);
            }
            if (stage != null)
            {
                DaylightPerf.Line($"read {count} values: copy={DaylightPerf.Ms(copied)} widen={DaylightPerf.Ms(stage)}");
            }
            return values;
        }

        /// <summary>
        /// Draws the values over the cached analysis mesh, one context per display chunk. When the previous paint's
        /// chunks are still held, they are recoloured in place instead of rebuilt.
        /// </summary>
        private PaintCost Draw(List<double> values)
        {
            // A default cost has Drawn false, which ReportPaint treats as "nothing drawn".
            PaintCost result = default;

            Document document = connection?.GetDocument();
            if (document == null || !document.IsValidObject || connection.Disabled)
            {
                return result;
            }

            TessellatedAnalysisMesh source;
            Utils.ColorData values8;
            bool pending;
            // Mesh, colours and the dirty flag are captured in one lock so they describe the same
            // build.
            lock (cacheLock)
            {
                source = mesh;
                values8 = colorData;
                pending = pointsDirty;
            }

            if (source == null)
            {
                return result;
            }
            // A build has moved past what this host is holding - whatever comes next is drawn when its own data lands.
            if (pending)
            {
                // A dirty point set means a rebuild is pending. Phase two clears the display when
                // it lands.
                return result;
            }
            // Values are indexed by mesh point, so a count mismatch such as 900 values for 1,000
            // points is refused rather than drawn.
            if (values.Count != source.PointCount)
            {
                AddInJournalClient.JournalWriter.WriteError($"Daylight potential results do not match the analysis mesh: {values.Count} values for {source.PointCount} points.");
                return result;
            }

            Stopwatch stage;

            using (DaylightPerf.Scope phase = DaylightPerf.Span("draw.fillunmeasured"))
            {
                // When the neighbour table matches, every NaN point ends up with a number here:
                // the neighbour mean, or 0 with no measured neighbour. The NaN checks below then
                // only hide points when this fill was skipped.
                FillUnmeasuredValues(values, source.Neighbors);
            }

            stage = DaylightPerf.Start();
            // Min and max skip NaNs. For [NaN, 2, 5] they end at 2 and 5; if every value is NaN,
            // minimum stays above maximum.
            double minimum = double.MaxValue;
            double maximum = double.MinValue;
            foreach (double value in values)
            {
                if (!double.IsNaN(value))
                {
                    minimum = double.Min(minimum, value);
                    maximum = double.Max(maximum, value);
                }
            }
            result.MinMaxMs = DaylightPerf.Elapsed(stage);

            if (minimum > maximum)
            {
                // No measured point at all.
                stage?.Restart();
                // With nothing measured, all displayed results are cleared and the held chunks
                // forgotten, so the next paint rebuilds.
                DirectContext3DViewer.ClearData(document, int.MaxValue);
                result.ClearMs = DaylightPerf.Elapsed(stage);
                DropPainted();
            }
            else
            {
                // The debug dump writes the coloured mesh and the point boxes next to the journal,
                // using the default colours when no scale was set.
                if (DaylightAnalysisDebugGlb.Enabled)
                {
                    string debugPrefix = DebugPrefix();
                    string debugPath = DebugPath();
                    List<XYZ> formaPoints = source.ToFormaPoints();
                    List<XYZ> formaDisplayPoints = source.ToFormaDisplayPoints();
                    Utils.ColorData debugColors = values8 ?? Utils.DefaultColorData();
                    DaylightAnalysisDebugGlb.DumpColoredMesh(debugPath, debugPrefix, "daylight_result_mesh", formaDisplayPoints, source.Triangles, values, debugColors);
                    DaylightAnalysisDebugGlb.DumpColoredPointBoxes(debugPath, debugPrefix, "daylight_result_points", formaPoints, values, debugColors);
                }

                // Values and kept triangles are computed for every display chunk first. The
                // recolour decision needs the whole picture before anything is touched.
                int displayChunkCount = source.DisplayChunks.Count;
                var chunkValues = new List<double>[displayChunkCount];
                var triangles = new List<int>[displayChunkCount];
                bool canRecolour = true;
                int drawn = 0;
                for (int chunk = 0; chunk < displayChunkCount; chunk++)
                {
                    AnalysisMeshDisplayChunk piece = source.DisplayChunks[chunk];
                    stage?.Restart();
                    // The chunk slices its own values from the whole-mesh list; its triangles
                    // index into this slice.
                    chunkValues[chunk] = piece.ValuesFrom(values);
                    result.SliceMs += DaylightPerf.Elapsed(stage);

                    stage?.Restart();
                    triangles[chunk] = MeasuredTriangles(piece.Triangles, chunkValues[chunk]);
                    result.TrianglesMs += DaylightPerf.Elapsed(stage);

                    // For example, a chunk with 12 triangle indices that keeps 9 has dropped a
                    // triangle, so this paint must rebuild.
                    if (triangles[chunk].Count != piece.Triangles.Count)
                    {
                        // A triangle with any unmeasured corner is dropped rather than drawn black.
                        canRecolour = false;
                    }
                    // A chunk counts as drawable only with at least one whole triangle, which is
                    // three indices.
                    if (triangles[chunk].Count >= 3)
                    {
                        drawn++;
                    }
                }

                // When the previous paint's chunks are still there for the same mesh and document, they are updated in place.
                result.Reused = canRecolour
                    && paintedWholeMesh
                    && ReferenceEquals(paintedMesh, source)
                    && ReferenceEquals(paintedDocument, document)
                    && painted.Count == drawn
                    && DirectContext3DViewer.Holds(document, painted);

                stage?.Restart();
                // Recolouring needs all of these: nothing dropped now or at the last rebuild, the
                // same mesh and document objects, one held context per drawable chunk, and the
                // viewer still holding those contexts.
                if (result.Reused)
                {
                    // Held contexts skip undrawable chunks, so a separate counter walks them in
                    // step with the drawable chunks.
                    int recoloured = 0;
                    for (int chunk = 0; chunk < displayChunkCount; chunk++)
                    {
                        if (triangles[chunk].Count >= 3)
                        {
                            painted[recoloured++].UpdateValues(chunkValues[chunk], minimum, maximum,
                                values8 ?? Utils.DefaultColorData());
                        }
                    }
                    result.SetDataMs = DaylightPerf.Elapsed(stage);
                    result.Chunks = painted.Count;
                }
                else
                {
                    // A rebuild first clears every displayed result, then creates one context per
                    // drawable chunk.
                    DirectContext3DViewer.ClearData(document, int.MaxValue);
                    result.ClearMs = DaylightPerf.Elapsed(stage);
                    painted.Clear();
                    for (int chunk = 0; chunk < displayChunkCount; chunk++)
                    {
                        if (triangles[chunk].Count < 3)
                        {
                            continue;
                        }
                        AnalysisMeshDisplayChunk piece = source.DisplayChunks[chunk];
                        stage?.Restart();
                        DirectContext3DPerDocumentData perDocument = DirectContext3DViewer.SetData(
                            document, piece.Points, triangles[chunk], chunkValues[chunk],
                            minimum, maximum,
                            values8 ?? Utils.DefaultColorData(), piece.BoundingBox);
                        result.SetDataMs += DaylightPerf.Elapsed(stage);
                        // A null context is not held, so a later paint finds fewer contexts than
                        // drawable chunks and rebuilds again.
                        if (perDocument != null)
                        {
                            painted.Add(perDocument);
                        }
                        // Counted even when the context came back null; this is the number of
                        // chunks attempted.
                        result.Chunks++;
                    }
                    // Recorded so the next paint can tell whether it may recolour these chunks.
                    paintedMesh = source;
                    paintedDocument = document;
                    paintedWholeMesh = canRecolour;
                    stage?.Restart();
                    // Servers are registered once, after all chunks have been set.
                    DirectContext3DViewer.RegisterServers();
                    result.RegisterMs = DaylightPerf.Elapsed(stage);
                }
            }

            stage?.Restart();
            // Every branch that reaches here redraws the open views, including the cleared case.
            UIDocument uiDocument = new UIDocument(document);
            if (uiDocument.IsValidObject)
            {
                uiDocument.UpdateAllOpenViews();
            }

            result.UpdateMs = DaylightPerf.Elapsed(stage);
            // Taken after the view update, this tally holds the renders the update itself caused.
            if (DirectContext3DProfile.Enabled)
            {
                (int regenerated, double renderMs, long mintedTicks) after = DirectContext3DProfile.Take();
                result.ImmediateRegenerated = after.regenerated;
                result.ImmediateRenderMs = after.renderMs;
            }
            result.Drawn = true;
            // Journals that results were shown for this connection's journaling id.
            AddInJournalClient.JournalWriter.WriteAsyncEvent($"FormaDaylightPotentialShowResults{connection.GetJournalingId()}", () => { }, -1);
            return result;
        }

        /// <summary>
        /// Fills a written-off point with the mean of its measured neighbours, in place.
        /// </summary>
        private static void FillUnmeasuredValues(List<double> values, int[][] neighbors)
        {
            // Without a table of one neighbour list per value, nothing is filled.
            if (neighbors == null || neighbors.Length != values.Count)
            {
                return;
            }

            // The neighbours are read from an untouched copy: whether a point is filled must not depend on which
            // order the points are visited.
            double[] original = values.ToArray();
            // Example: a NaN point whose neighbours hold 2, NaN and 4 gets (2 + 4) / 2 = 3. A NaN
            // point whose neighbours are all NaN gets 0.
            for (int pointIndex = 0; pointIndex < values.Count; pointIndex++)
            {
                if (!double.IsNaN(original[pointIndex]))
                {
                    continue;
                }

                double sum = 0;
                int count = 0;
                foreach (int neighbourIndex in neighbors[pointIndex])
                {
                    double neighbourValue = original[neighbourIndex];
                    if (double.IsNaN(neighbourValue))
                    {
                        continue;
                    }
                    sum += neighbourValue;
                    count++;
                }
                values[pointIndex] = count > 0 ? sum / count : 0;
            }
        }

        /// <summary>
        /// A triangle is only drawn when every corner has a number.
        /// </summary>
        private static List<int> MeasuredTriangles(IList<int> triangles, IList<double> values)
        {
            // Triangles are index triples into values. The loop stops when fewer than three
            // indices remain, so a trailing partial triple is ignored.
            var measured = new List<int>(triangles.Count);
            for (int index = 0; index + 2 < triangles.Count; index += 3)
            {
                if (!double.IsNaN(values[triangles[index]]) && !double.IsNaN(values[triangles[index + 1]]) && !double.IsNaN(values[triangles[index + 2]]))
                {
                    measured.Add(triangles[index]);
                    measured.Add(triangles[index + 1]);
                    measured.Add(triangles[index + 2]);
                }
            }
            return measured;
        }

        /// <summary>
        /// Marks the geometry and the points dirty, so the next poll starts the build the panel is waiting on.
        /// </summary>
        internal void InvalidateGeometry()
        {
            // Keeps the scene id and the cached chunks, points and mesh, but marks them dirty.
            // Bumping both revisions makes any build already running leave its result dirty.
            lock (cacheLock)
            {
                geometryDirty = true;
                pointsDirty = true;
                geometryRevision++;
                pointsRevision++;
                inProgress = null;
            }
        }

        /// <summary>
        /// Nothing about the current scene is worth holding: a new scene id is drawn and every cache is dropped.
        /// </summary>
        internal void InvalidateScene()
        {
            lock (cacheLock)
            {
                // A new scene id makes every chunk and point request, and every published state,
                // traced against the old scene fail its identity check.
                sceneId = Guid.NewGuid().ToString("N");
                geometryDirty = true;
                pointsDirty = true;
                geometryRevision++;
                pointsRevision++;
                chunks.Clear();
                points = null;
                mesh = null;
                inProgress = null;
            }
        }

        internal void Dispose()
        {
            // Only when the mirror is still this instance's channel.
            if (DaylightPerf.Mirror == new Action<string>(channel.Log))
            {
                // Delegates compare equal by target and method, so only a mirror set by this
                // host's channel is cleared. Another host's mirror stays.
                DaylightPerf.Mirror = null;
            }
            // Any phase-one work still held is dropped before the channel is disposed.
            lock (cacheLock)
            {
                inProgress = null;
            }
            channel.Dispose();
        }

        /// <summary>
        /// Starts the work the next poll answers for, if there is not already some. Geometry first; the points once
        /// the geometry pass has left its work behind. One build at a time.
        /// </summary>
        private void StartBuild()
        {
            Action phase;
            string name;
            lock (cacheLock)
            {
                // A poll while a phase is queued or running does nothing; the panel just polls
                // again.
                if (buildInFlight)
                {
                    return;
                }
                // Phase two runs only when geometry is clean and phase one's work is still held.
                // Any invalidation nulls inProgress and dirties geometry, so the next build starts
                // from phase one.
                bool havePoints = !geometryDirty && inProgress != null;
                buildInFlight = true;
                phase = havePoints ? BuildPoints : BuildGeometry;
                name = havePoints ? "sample points" : "geometry";
            }
            // Queued outside the lock, because the dispatch may run the phase on another thread
            // that takes the lock itself.
            Queue(phase, name);
        }

        private void Queue(Action phase, string name)
        {
            // The continuation runs only when dispatch faults or is cancelled. On success the
            // phase clears buildInFlight itself, and without this a failed dispatch would block
            // every later build.
            apiContextAccessor.ExecuteInApiContext((IUIApplication iuiApp) => phase()).ContinueWith(dispatch =>
            {
                AddInJournalClient.JournalWriter.WriteError("Could not reach the API context to build the daylight potential " + name + ": " + dispatch.Exception?.GetBaseException().Message);
                lock (cacheLock)
                {
                    buildInFlight = false;
                }
            }, TaskContinuationOptions.NotOnRanToCompletion);
        }

        /// <summary>
        /// Counts the polls the panel makes while it waits, when profiling is on.
        /// </summary>
        private void NotePoll(ref int polls)
        {
            if (!DaylightPerf.Enabled)
            {
                return;
            }
            // Polls are counted only with profiling on. The clock starts at the first poll after a
            // phase has reset it.
            polls++;
            // First poll after a rebuild starts the wait clock.
            pollWatch ??= Stopwatch.StartNew();
        }

        /// <summary>
        /// Phase 1: collects the scene and packs the geometry chunks.
        /// </summary>
        private void BuildGeometry()
        {
            // Runs on the API context. Whatever happens, the finally block stores the result and
            // frees the build slot.
            Stopwatch total = DaylightPerf.Start();
            BuildInProgress collected = null;
            try
            {
                Document document = connection?.GetDocument();
                // An unusable document leaves nothing collected. Geometry stays dirty and the next
                // poll tries phase one again.
                if (document == null || !document.IsValidObject || connection.Disabled || !Utils.IsDocumentValid(document))
                {
                    return;
                }
                collected = CollectAndPackChunks(document);
            }
            catch (Exception exception)
            {
                AddInJournalClient.JournalWriter.WriteError("Failed to build the daylight potential scene geometry: " + exception.Message);
            }
            finally
            {
                // Timing lines are written only when a stopwatch was handed out, and then the
                // manifest poll count and wait clock are reset.
                if (total != null)
                {
                    DaylightPerf.Line($"build.phase1 geometry={DaylightPerf.Ms(total)} " +
                                      $"manifestWait={DaylightPerf.Ms(DaylightPerf.Elapsed(pollWatch))} " +
                                      $"polls[manifest={manifestPolls} points={pointInfoPolls}]");
                    manifestPolls = 0;
                    pollWatch = null;
                }
                // The collected work is stored even when an invalidation happened meanwhile.
                // StartBuild then sees dirty geometry and restarts phase one rather than using it.
                lock (cacheLock)
                {
                    inProgress = collected;
                    buildInFlight = false;
                }
            }

            if (collected == null)
            {
                return;
            }
            // The connection is told only when chunks were packed.
            connection?.NotifyGeometryReady();
        }

        /// <summary>
        /// Phase 2: the tessellation and the point set, reading only what phase 1 left behind.
        /// </summary>
        private void BuildPoints()
        {
            // Runs on the API context and reads only what phase one stored in inProgress.
            Stopwatch total = DaylightPerf.Start();
            bool announce = false;
            try
            {
                BuildInProgress collected;
                lock (cacheLock)
                {
                    collected = inProgress;
                }

                Document document = connection?.GetDocument();
                // Without phase one's work or a usable document, nothing is built. The finally
                // block still frees the slot, and points stay dirty for the next poll.
                if (collected != null && document != null && document.IsValidObject && !connection.Disabled && Utils.IsDocumentValid(document))
                {
                    TessellateAndPackPoints(document, collected);
                    announce = true;
                }
            }
            catch (Exception exception)
            {
                AddInJournalClient.JournalWriter.WriteError("Failed to build the daylight potential sample points: " + exception.Message);
                // No point set is a legal answer.
                lock (cacheLock)
                {
                    // Clearing pointsDirty with a null point set lets the panel's next point info
                    // poll succeed and receive an empty set, rather than restarting the build.
                    pointsDirty = false;
                    points = null;
                    mesh = null;
                }
            }
            finally
            {
                // Phase one's work is used once. Whatever the outcome, the next build starts from
                // phase one.
                lock (cacheLock)
                {
                    inProgress = null;
                    buildInFlight = false;
                }
                if (total != null)
                {
                    DaylightPerf.Line($"build.phase2 points={DaylightPerf.Ms(total)} " +
                                      $"pointsWait={DaylightPerf.Ms(DaylightPerf.Elapsed(pollWatch))} " +
                                      $"polls[points={pointInfoPolls}]");
                    pointInfoPolls = 0;
                    pollWatch = null;
                }
            }

            // Only a successful tessellation is announced.
            if (announce)
            {
                connection?.NotifyPointsReady();
            }
        }

        /// <summary>
        /// Collects the analysis source and packs the blocking and terrain chunks, with their cached GLB data, over the
        /// model-to-analysis transform.
        /// </summary>
        private BuildInProgress CollectAndPackChunks(Document document)
        {
            string debugPrefix = DebugPrefix();
            string debugPath = DebugPath();
            int pass;
            lock (cacheLock)
            {
                // The revision at the start of the pass. An invalidation during the pass makes it
                // unequal when the chunks are stored.
                pass = geometryRevision;
            }

            using (DaylightPerf.Scope phase = DaylightPerf.Span("build.cleareditors"))
            {
                CollaborateInitialionInterface.clearAllEditors();
            }
            AnalysisViewContext context = connection?.GetAnalysisViewContext(document);
            DaylightAnalysisSource source;
            using (DaylightPerf.Scope phase = DaylightPerf.Span("build.collect"))
            {
                source = DaylightAnalysisMeshSource.Collect(document, debugPrefix, debugPath, context);
            }
            DaylightPerf.Count("build.collect.elements", source?.Groups?.Count ?? 0);

            // Chunks and points are rotated about Z by the project position's angle and scaled
            // from Revit's internal feet. Converting 1 foot to meters gives 0.3048, so a 10-foot
            // wall height becomes 3.048.
            double angle = document.ActiveProjectLocation.GetProjectPosition(XYZ.Zero).Angle;
            double meters = UnitUtils.ConvertFromInternalUnits(1, UnitTypeId.Meters);
            Transform revitToForma = Transform.CreateRotation(XYZ.BasisZ, angle).ScaleBasis(meters);

            // Null meshes from any group are left out of the blocking chunk.
            var blockingMeshes = new List<Mesh>();
            blockingMeshes.AddRange(source.Groups.SelectMany(group => group.Meshes).Where(elementMesh => elementMesh != null));
            IList<Mesh> blocking = blockingMeshes;

            List<(byte[], Transform)> blockingCached;
            using (DaylightPerf.Scope phase = DaylightPerf.Span("build.blocking.cached"))
            {
                blockingCached = GlbFormat.GetCachedGLBData(document, RepresentationType.Model);
            }
            // Each chunk is packed from the live meshes together with the cached GLB data for its
            // representation, over the same transform.
            SceneChunk blockingChunk = AnalysisChunkPacker.Chunk("blocking", blocking, blockingCached, revitToForma);
            DaylightAnalysisDebugGlb.DumpChunk(debugPath, debugPrefix, blockingChunk);

            int skippedSubRegions = 0;
            IList<IMesh> terrain;
            List<(byte[], Transform)> terrainCached;
            using (DaylightPerf.Scope phase = DaylightPerf.Span("build.terrain.meshes"))
            {
                // Terrain meshes are limited to the view context's design options and the source's
                // scenario links; the skipped sub-region count is not used afterwards.
                terrain = MeshCreator.GetMeshesForTerrain(
                    document,
                    ref skippedSubRegions,
                    true,
                    context?.DesignOptionIds,
                    source?.ScenarioLinks).Item1;
                terrainCached = GlbFormat.GetCachedGLBData(document, RepresentationType.Terrain);
            }
            SceneChunk terrainChunk = AnalysisChunkPacker.Chunk("terrain", terrain, terrainCached, revitToForma);
            DaylightAnalysisDebugGlb.DumpChunk(debugPath, debugPrefix, terrainChunk);

            // The chunk table is replaced as a whole, so a request sees either the old set or the
            // new one.
            lock (cacheLock)
            {
                chunks.Clear();
                if (!blockingChunk.IsEmpty)
                {
                    chunks[blockingChunk.Name] = blockingChunk;
                }
                if (!terrainChunk.IsEmpty)
                {
                    chunks[terrainChunk.Name] = terrainChunk;
                }
                // A build that started before an invalidation must not clear geometryDirty.
                geometryDirty = !(pass == geometryRevision);
            }
            // The journal comment names the scene and revision the panel will see, with each
            // chunk's vertex count and signature.
            AddInJournalClient.JournalWriter.WriteComment($"Daylight potential scene {sceneId} revision {geometryRevision}: " +
                $"blocking {blockingChunk.VertexCount} vertices ({blockingChunk.Signature}), " +
                $"terrain {terrainChunk.VertexCount} vertices ({terrainChunk.Signature}).");

            // Generation carries this pass's revision into phase two, which compares it again
            // before marking the points clean.
            return new BuildInProgress { Source = source, RevitToForma = revitToForma, Generation = pass, DebugPrefix = debugPrefix, DebugPath = debugPath };
        }

        /// <summary>
        /// Tessellates the analysis meshes once and packs the point set over the same transform.
        /// </summary>
        private void TessellateAndPackPoints(Document document, BuildInProgress collected)
        {
            TessellatedAnalysisMesh analysisMesh = null;
            var shadedVisibleInOpenView = new List<ElementMeshGroup>();
            // Only groups that generate points and are visible in the open view are tessellated.
            // With none, the mesh and point set are null.
            shadedVisibleInOpenView.AddRange(collected.Source.Groups.Where(group => group.GeneratesPoints && group.VisibleInOpenView));
            var meshGroups = shadedVisibleInOpenView;
            if (meshGroups.Count > 0)
            {
                using (DaylightPerf.Scope phase = DaylightPerf.Span("build.mesh"))
                {
                    try
                    {
                        // A failing mesh build is journalled here, and the pass goes on with no
                        // mesh and no points.
                        analysisMesh = AnalysisMeshBuilder.Build(document, meshGroups, collected.RevitToForma, collected.Source.Diagnostics, collected.DebugPrefix, collected.DebugPath);
                    }
                    catch (Exception exception)
                    {
                        AddInJournalClient.JournalWriter.WriteError("Failed to build the daylight potential analysis mesh: " + exception.Message);
                    }
                }
            }
            SamplePointSet packed = analysisMesh == null ? null : AnalysisChunkPacker.Points(analysisMesh.Points, analysisMesh.Normals, collected.RevitToForma);

            lock (cacheLock)
            {
                mesh = analysisMesh;
                points = packed;
                // Marked clean only when no invalidation has happened since phase one captured its
                // revision.
                pointsDirty = !(collected.Generation == geometryRevision);
            }
            // Every held context is dropped after clearing, so the first paint on the new mesh
            // rebuilds rather than recolours.
            AddInJournalClient.JournalWriter.WriteComment($"Daylight potential scene {sceneId} revision {pointsRevision}: {packed?.Count ?? 0} sample points.");
            // Whatever is still displayed names stale values.
            DirectContext3DViewer.ClearData(document, int.MaxValue);
            DropPainted();
        }

        /// <summary>
        /// Reference scenario host method.
        /// </summary>
        public Task<string> GetScenarioReference()
        {
            // Forwarded to the scenario reference host created in the constructor.
            return ScenarioReferenceHostImpl.GetScenarioReference();
        }

        /// <summary>
        /// Reference scenario host method.
        /// </summary>
        public void FireScenarioChangedEvent()
        {
            // Reads the scenario synchronously and passes it to the change notification.
            ScenarioReferenceHostImpl.NotifyScenarioReferenceChanged(ScenarioReferenceHostImpl.GetScenarioSync());
        }

        private bool Usable()
        {
            // A missing or disabled connection, or a document that is gone or fails validation,
            // makes polls answer empty.
            if (connection == null)
            {
                return false;
            }

            if (connection.Disabled)
            {
                return false;
            }

            Document document = connection.GetDocument();
            return document != null && document.IsValidObject && Utils.IsDocumentValid(document);
        }

        private void DropPainted()
        {
            // Draw, the phase-two pass and ClearGraphics all call this from the API context, which
            // is where these fields are read and written.
            painted.Clear();
            // The recolour path compares against these - a stale mesh or document here would let a paint recolour
            // something that is no longer on screen.
            paintedMesh = null;
            paintedDocument = null;
            paintedWholeMesh = false;
        }

        /// <summary>
        /// Clears the drawn results on the API context and refreshes the open views.
        /// </summary>
        internal void ClearGraphics()
        {
            // Marshalled onto the API context. The held contexts are dropped first, so they are
            // forgotten even when the document is no longer valid.
            apiContextAccessor.ExecuteInApiContext((IUIApplication iuiApp) =>
            {
                DropPainted();
                Document document = connection?.GetDocument();
                if (document == null || !document.IsValidObject)
                {
                    return;
                }
                DirectContext3DViewer.ClearData(document, int.MaxValue);
                UIDocument uiDocument = new UIDocument(document);
                if (uiDocument.IsValidObject)
                {
                    uiDocument.UpdateAllOpenViews();
                }
            });
        }

        private static string DebugPrefix()
        {
            // A local timestamp to hundredths of a second, used to name one build's or paint's
            // debug dumps.
            return DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss_ff");
        }

        /// <summary>
        /// The journal's directory, or null where it cannot be read.
        /// </summary>
        private string DebugPath()
        {
            try
            {
                // Any failure reading the journal path, such as no UI application, yields null.
                return Path.GetDirectoryName(uiApplication?.Application.RecordingJournalFilename);
            }
            catch
            {
                return null;
            }
        }

        // float64[3], the whole of the "origin" section.
        private static readonly double[] s_origin = new double[3];

        /// <summary>
        /// Passed to the scenario reference host as the event manager name.
        /// </summary>
        private static string eventManager = "revitDaylightPotentialV2EventManager";

        /// <summary>
        /// Per-paint timings and outcome, filled in by Draw and read by ReportPaint.
        /// </summary>
        private struct PaintCost
        {
            internal bool Drawn;
            internal int Chunks;
            internal double MinMaxMs;
            internal double SliceMs;
            internal double TrianglesMs;
            internal double SetDataMs;
            internal double ClearMs;
            internal double RegisterMs;
            internal double UpdateMs;
            internal int ImmediateRegenerated;
            internal double ImmediateRenderMs;
            internal bool Reused;

            /// <summary>
            /// The draw total is the sum of the measured stages; render times are kept apart.
            /// </summary>
            internal double TotalMs => MinMaxMs + SliceMs + TrianglesMs + SetDataMs + ClearMs + RegisterMs + UpdateMs;
        }

        /// <summary>
        /// What build phase 1 produced and phase 2 needs.
        /// </summary>
        private sealed class BuildInProgress
        {
            internal DaylightAnalysisSource Source { get; init; }
            internal Transform RevitToForma { get; init; }
            /// <summary>
            /// The geometry revision phase one started with.
            /// </summary>
            internal int Generation { get; init; }
            internal string DebugPrefix { get; init; }
            internal string DebugPath { get; init; }
        }

        // The panel's published state, as far as this host reads it.
        private sealed class PublishedState
        {
            /// <summary>
            /// With the default options, System.Text.Json matches property names case-sensitively,
            /// so these names must equal the keys the panel sends.
            /// </summary>
            public string status { get; set; }
            public TracedAgainst traced { get; set; }
            public string category { get; set; }
            public string code { get; set; }
            public string detail { get; set; }
            public int count { get; set; }
        }

        private sealed class TracedAgainst
        {
            /// <summary>
            /// Paint compares sceneId and pointsRevision against the host's current values.
            /// </summary>
            public string sceneId { get; set; }
            public int geometryRevision { get; set; }
            public int pointsRevision { get; set; }
        }
    }
}
