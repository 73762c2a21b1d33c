using System.IO;
using AddInJournalClient;
using Autodesk.FCC.RevitAdapter;
using Autodesk.Revit.Addin.FormaAnalysisUI.Core;
using Autodesk.Revit.Addin.FormaAnalysisUI.Core.Abstractions;
using Autodesk.Revit.Addin.FormaAnalysisUI.Hosts;
using Autodesk.Revit.DB;
using System.Buffers.Binary;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Geometry;

/// <summary>
/// <para>
/// Tessellates every shade-casting face of a document so the analysis can measure its sunlight per point.
/// </para>
/// <para>
/// One target edge length is not enough on its own. The mesh is built as a whole, so a single target either
/// spends the element budget on the narrow facades or leaves every large face as a couple of wide triangles.
/// The target is therefore chosen per element, against that element's own area and point budget.
/// </para>
/// </summary>
internal static class AnalysisMeshBuilder
{
    // The edge length, in meters.
    private static readonly double[] s_edgeTargetsInMeters = { 0.25, 0.5, 1.0 };

    // A daylight potential analysis is a live view the owner looks at and then moves on from, not a model to
    // keep, so it is measured rather than given a full project's mesh. These are the caps.
    private const int PointsBeforeCoarsening = 600_000;
    /// <summary>
    /// This per-element cap is a tenth of the model-wide cap.
    /// </summary>
    private const int PointsBeforeCoarseningPerElement = 60_000;

    // A mesh triangle whose vertex normals all but cancel out has no defensible normal; pushing it along
    // will only ruin the neighbouring pushes that share that vertex.
    private const double DegenerateNormalTolerance = 1E-12;

    /// <summary>
    /// 65,535 is the largest vertex count whose slot indices, from 0 to 65,534, fit in an unsigned
    /// 16-bit value.
    /// </summary>
    private const int MaxVerticesPerChunk = 65_535;

    /// <summary>
    /// How far each display point is moved off the geometry it was sampled on.
    /// </summary>
    private const double DisplayOffsetInMeters = 0.02;

    /// <summary>
    /// Builds the tessellated mesh out of the groups collected by <see cref="ShadecastingCategories"/>.
    /// </summary>
    /// <param name="document">The document the geometry belongs to.</param>
    /// <param name="groups">Shade-casting element groups.</param>
    /// <param name="revitToForma">
    /// A transform from Revit's internal units into Forma scene space.
    /// </param>
    /// <param name="sourceDiagnostics">What the source mesh came to, for the log.</param>
    /// <param name="debugPrefix">Prefix for the diagnostic GLB files.</param>
    /// <param name="debugPath">Directory for the diagnostic GLB files, or empty for none.</param>
    internal static TessellatedAnalysisMesh? Build(
        Document document,
        IList<ElementMeshGroup> groups,
        Transform revitToForma,
        string sourceDiagnostics,
        string debugPrefix,
        string debugPath)
    {
        // A deleted or closed document, or an empty set of groups, gives no mesh rather than an
        // empty one.
        if (document is not { IsValidObject: true } || groups is null || groups.Count == 0)
        {
            return null;
        }

        // The targets are converted once into Revit's internal feet. They stay in the same order
        // as s_edgeTargetsInMeters, so one index serves both arrays.
        double[] targets = s_edgeTargetsInMeters
            .Select(meters => UnitUtils.ConvertToInternalUnits(meters, UnitTypeId.Meters))
            .ToArray();

        double[] areas = new double[groups.Count];
        int[] sourceTriangles = new int[groups.Count];
        using (DaylightPerf.Span("build.mesh.measure"))
        {
            for (int i = 0; i < groups.Count; i++)
            {
                areas[i] = TotalArea(groups[i]);
                // A null mesh counts as zero triangles, matching how TotalArea and Sample skip
                // null meshes.
                sourceTriangles[i] = groups[i].Meshes.Sum(m => m?.NumTriangles ?? 0);
            }
        }
        // One prediction before any geometry is produced: without it the cap below would only be checked after
        // the mesh exists, which is what this exists to avoid.
        int globalTarget = ChooseGlobalTarget(areas, sourceTriangles, targets);

        double inflationInFeet = UnitUtils.ConvertToInternalUnits(DisplayOffsetInMeters, UnitTypeId.Meters);

        // The display offsets have to be computed once, for the whole mesh at once: the same vertex can be
        // referenced by the faces of more than one element, and two separate instances would stop a shared
        // vertex receiving the same inflated position for every face that uses it.
        var offsets = new DisplayOffsets(inflationInFeet);
        List<List<SampledTriangle>>[] faces;
        using (DaylightPerf.Span("build.mesh.sample"))
        {
            // Sampling covers every group before any tessellation, so each display offset sees
            // every normal a vertex has across all elements.
            faces = Sample(groups, offsets);
        }

        var points = new List<XYZ>();
        var displayPoints = new List<XYZ>();
        var normals = new List<XYZ>();
        var triangles = new List<int>();
        // This starts at the model-wide edge length and only grows, so it reports the coarsest
        // edge any element actually used.
        double coarsestEdge = s_edgeTargetsInMeters[globalTarget];
        bool wasCoarsened = false;

        using (DaylightPerf.Span("build.mesh.tessellate"))
        {
            for (int i = 0; i < groups.Count; i++)
            {
                int chosenTarget = ChooseElementTarget(globalTarget, areas[i], sourceTriangles[i], targets);
                // The check uses points already produced, not the estimate. If the prediction was
                // too low, every element from this one on falls back to the coarsest target, and
                // the journal notes this only once.
                if (points.Count >= PointsBeforeCoarsening)
                {
                    chosenTarget = targets.Length - 1;
                    if (!wasCoarsened)
                    {
                        wasCoarsened = true;
                        JournalWriter.WriteComment($"Daylight potential analysis mesh passed {PointsBeforeCoarsening} points at element {i} of {groups.Count}; the remaining elements are tessellated at {s_edgeTargetsInMeters[chosenTarget]} m.");
                    }
                }

                coarsestEdge = Math.Max(coarsestEdge, s_edgeTargetsInMeters[chosenTarget]);
                TessellateElement(faces[i], targets[chosenTarget], forceMinimumSplit: groups[i].IsDoorOrWindow, offsets, points, displayPoints, normals, triangles);

                // The sampling output is by far the largest allocation in the build, and it is no longer needed
                // once its element has been tessellated.
                faces[i] = null!;
            }
        }

        DaylightPerf.Count("build.mesh.elements", groups.Count);

        // Fewer than three indices means not even one triangle survived, for example when every
        // face faced downward.
        if (points.Count == 0 || triangles.Count < 3)
        {
            return null;
        }

        // The payload wants rotated normals, so the rotation is precomputed here while the
        // points stay in Revit's coordinates.
        var rotation = RotationOnly(revitToForma);

        List<AnalysisMeshDisplayChunk> displayChunks;
        using (DaylightPerf.Span("build.mesh.displaychunks"))
        {
            // Chunks are cut from the display points, which are the lifted copies. The measuring
            // points are left untouched.
            displayChunks = BuildDisplayChunks(displayPoints, triangles);
        }

        int[][] neighbors;
        using (DaylightPerf.Span("build.mesh.neighbors"))
        {
            // Neighbours come only from the final triangles, so points in different faces are
            // linked only where they share an index.
            neighbors = BuildNeighbors(points.Count, triangles);
        }

        var mesh = new TessellatedAnalysisMesh
        {
            Points = points,
            DisplayPoints = displayPoints,
            Normals = normals,
            Triangles = triangles,
            RevitToForma = revitToForma,
            NormalRotation = rotation,
            CoarsestEdgeInMeters = coarsestEdge,
            DisplayChunks = displayChunks,
            Neighbors = neighbors
        };

        DaylightPerf.Count("build.mesh.points", points.Count);
        DaylightPerf.Count("build.mesh.triangles", triangles.Count / 3);
        DaylightPerf.Count("build.mesh.displaychunks", displayChunks.Count);
        DumpDiagnostics(groups, mesh, revitToForma, sourceDiagnostics, debugPrefix, debugPath);

        return mesh;
    }

    // The normals only take the transform's rotation, not its translation.
    private static Transform RotationOnly(Transform revitToForma)
    {
        var rotation = Transform.Identity;
        // Each basis is normalized so that a transform with scale still rotates normals without
        // stretching them.
        rotation.BasisX = revitToForma.BasisX.Normalize();
        rotation.BasisY = revitToForma.BasisY.Normalize();
        rotation.BasisZ = revitToForma.BasisZ.Normalize();
        return rotation;
    }

    private static double TotalArea(ElementMeshGroup group)
    {
        double area = 0;
        foreach (Mesh? mesh in group.Meshes)
        {
            if (mesh is null)
            {
                continue;
            }

            for (int i = 0; i < mesh.NumTriangles; i++)
            {
                MeshTriangle triangle = mesh.get_Triangle(i);
                area += TriangleArea(triangle.get_Vertex(0), triangle.get_Vertex(1), triangle.get_Vertex(2));
            }
        }
        return area;
    }

    private static double TriangleArea(XYZ a, XYZ b, XYZ c) => (b - a).CrossProduct(c - a).GetLength() / 2;

    /// <summary>
    /// Estimates the points a source of this area and triangle count produces at the given edge length.
    /// </summary>
    private static double EstimatePoints(double areaInFeet, int sourceTriangles, double edgeInFeet) =>
        areaInFeet / (edgeInFeet * edgeInFeet) + sourceTriangles;

    /// <summary>
    /// Picks the finest edge with which the whole model still fits in
    /// <see cref="PointsBeforeCoarsening"/>, estimating through <see cref="EstimatePoints"/>.
    /// </summary>
    private static int ChooseGlobalTarget(double[] areas, int[] sourceTriangles, double[] targetsInFeet)
    {
        double totalArea = areas.Sum();
        int totalTriangles = sourceTriangles.Sum();

        // The coarsest target is never tested. It is returned as the last resort even when it is
        // over the cap too.
        for (int target = 0; target < targetsInFeet.Length - 1; target++)
        {
            if (EstimatePoints(totalArea, totalTriangles, targetsInFeet[target]) <= PointsBeforeCoarsening)
            {
                return target;
            }
        }

        return targetsInFeet.Length - 1;
    }

    /// <summary>
    /// Picks the finest target with which this element stays within <see cref="PointsBeforeCoarseningPerElement"/>,
    /// estimating through <see cref="EstimatePoints"/>. It starts from the model's own choice, so an element is
    /// never tessellated finer than the model as a whole.
    /// </summary>
    private static int ChooseElementTarget(int globalTarget, double areaInFeet, int sourceTriangles, double[] targetsInFeet)
    {
        // Starting from globalTarget means the search only moves toward coarser edges.
        for (int target = globalTarget; target < targetsInFeet.Length - 1; target++)
        {
            if (EstimatePoints(areaInFeet, sourceTriangles, targetsInFeet[target]) <= PointsBeforeCoarseningPerElement)
            {
                return target;
            }
        }

        return targetsInFeet.Length - 1;
    }

    private static void TessellateElement(
        List<List<SampledTriangle>> faces,
        double targetInFeet,
        bool forceMinimumSplit,
        DisplayOffsets offsets,
        List<XYZ> points,
        List<XYZ> displayPoints,
        List<XYZ> normals,
        List<int> triangles)
    {
        foreach (List<SampledTriangle> face in faces)
        {
            TessellateFace(face, targetInFeet, forceMinimumSplit, offsets, points, displayPoints, normals, triangles);
        }
    }

    private static void TessellateFace(
        List<SampledTriangle> face,
        double targetInFeet,
        bool forceMinimumSplit,
        DisplayOffsets offsets,
        List<XYZ> points,
        List<XYZ> displayPoints,
        List<XYZ> normals,
        List<int> triangles)
    {
        var patch = new FacePatch();
        foreach (SampledTriangle triangle in face)
        {
            patch.AddTriangle(
                triangle.A, triangle.NormalA, offsets.For(triangle.CornerA, triangle.NormalA),
                triangle.B, triangle.NormalB, offsets.For(triangle.CornerB, triangle.NormalB),
                triangle.C, triangle.NormalC, offsets.For(triangle.CornerC, triangle.NormalC));
        }
        patch.SubdivideAndAppend(targetInFeet, forceMinimumSplit, points, displayPoints, normals, triangles);
    }

    /// <summary>
    /// Sorts the groups into faces, samples each face out of its own triangles, and registers each sample's
    /// corners with the display offsets.
    /// </summary>
    /// <param name="groups">The element groups, only read here.</param>
    /// <returns>
    /// Faces per group, in the same order. Each face is a list of triangles.
    /// </returns>
    private static List<List<SampledTriangle>>[] Sample(IList<ElementMeshGroup> groups, DisplayOffsets offsets)
    {
        var all = new List<List<SampledTriangle>>[groups.Count];
        for (int i = 0; i < groups.Count; i++)
        {
            var faces = new List<List<SampledTriangle>>();

            foreach (Mesh? face in groups[i].Meshes)
            {
                if (face is null)
                {
                    continue;
                }

                var triangles = new List<SampledTriangle>();
                // Triangles whose corners all face downward are dropped here, so they never
                // register offsets or produce points.
                ForEachSampledTriangle(face, reportMissingNormals: true, (triangle, normalA, normalB, normalC) =>
                {
                    XYZ a = triangle.get_Vertex(0);
                    XYZ b = triangle.get_Vertex(1);
                    XYZ c = triangle.get_Vertex(2);
                    triangles.Add(new SampledTriangle(
                        a, b, c,
                        normalA, normalB, normalC,
                        offsets.Add(a, normalA),
                        offsets.Add(b, normalB),
                        offsets.Add(c, normalC)));
                });

                // A face with no surviving triangles is left out rather than added as an empty
                // list.
                if (triangles.Count > 0)
                {
                    faces.Add(triangles);
                }
            }

            all[i] = faces;
        }

        return all;
    }

    /// <summary>
    /// Walks a mesh's triangles paired with the normal each corner should be treated as having, so
    /// sampling keeps the same shading the mesh was made with.
    /// </summary>
    private static void ForEachSampledTriangle(Mesh face, bool reportMissingNormals, Action<MeshTriangle, XYZ, XYZ, XYZ> visit)
    {
        IList<XYZ>? faceNormals = face.GetNormals();
        if (faceNormals == null || faceNormals.Count == 0)
        {
            if (reportMissingNormals)
            {
                JournalWriter.WriteError("A face in the daylight potential mesh reports no normals; it goes in without being offset.");
            }

            // From here on, a missing normals list behaves like an empty one, and every corner
            // gets a zero normal.
            faceNormals = null;
        }

        var distribution = face.DistributionOfNormals;
        var singleNormal = faceNormals != null && distribution == DistributionOfNormals.OnePerFace
            ? faceNormals[0]
            : null;
        // A face with one normal for the whole face is skipped at once when it faces downward.
        // Per-triangle skipping, below, needs all three corners to face downward.
        if (singleNormal != null && PointsDown(singleNormal))
        {
            return;
        }

        for (int index = 0; index < face.NumTriangles; index++)
        {
            MeshTriangle triangle = face.get_Triangle(index);

            XYZ normalA = CornerNormal(faceNormals, singleNormal, distribution, index, triangle, 0);
            XYZ normalB = CornerNormal(faceNormals, singleNormal, distribution, index, triangle, 1);
            XYZ normalC = CornerNormal(faceNormals, singleNormal, distribution, index, triangle, 2);

            if (PointsDown(normalA) && PointsDown(normalB) && PointsDown(normalC))
            {
                continue;
            }

            visit(triangle, normalA, normalB, normalC);
        }
    }

    /// <summary>
    /// A dot product above 0.85 means the normal lies within about 32 degrees of straight down.
    /// Such surfaces are taken to receive no sunlight worth measuring.
    /// </summary>
    private static bool PointsDown(XYZ normal) => normal.DotProduct(-XYZ.BasisZ) > 0.85;

    private static XYZ CornerNormal(
        IList<XYZ>? faceNormals,
        XYZ? singleNormal,
        DistributionOfNormals distribution,
        int triangleIndex,
        MeshTriangle triangle,
        int corner)
    {
        if (singleNormal is not null)
        {
            return singleNormal;
        }

        if (faceNormals is null)
        {
            return XYZ.Zero;
        }

        if (distribution == DistributionOfNormals.OnEachFacet)
        {
            // An index outside the normals list gives a zero normal rather than an exception. That
            // corner then gets no display offset.
            return triangleIndex < faceNormals.Count ? faceNormals[triangleIndex] : XYZ.Zero;
        }

        // With per-vertex normals, the mesh's own vertex index picks the normal, not the corner's
        // position in the triangle.
        int cornerIndex = (int)triangle.get_Index(corner);
        return cornerIndex < faceNormals.Count ? faceNormals[cornerIndex] : XYZ.Zero;
    }

    /// <summary>
    /// Picks the next edge of a triangle to split: the longest one while it exceeds the target, otherwise one
    /// that already has a midpoint because the triangle on its other side was split first. Sharing that
    /// point instead of creating a new one is what keeps the mesh watertight.
    /// </summary>
    private static bool TryPickSplitEdge(
        List<XYZ> localPoints,
        Dictionary<(int, int), int> midpoints,
        double targetInFeet,
        int a,
        int b,
        int c,
        out int p,
        out int q,
        out int r)
    {
        double ab = localPoints[a].DistanceTo(localPoints[b]);
        double bc = localPoints[b].DistanceTo(localPoints[c]);
        double ca = localPoints[c].DistanceTo(localPoints[a]);

        double longest = Math.Max(ab, Math.Max(bc, ca));
        if (longest > targetInFeet)
        {
            // The exact equality checks work because longest is one of these three values. Ties go
            // to ab, then bc, then ca.
            if (longest == ab)
            {
                return Rotate(a, b, c, out p, out q, out r);
            }

            if (longest == bc)
            {
                return Rotate(b, c, a, out p, out q, out r);
            }

            return Rotate(c, a, b, out p, out q, out r);
        }

        // The longest edge is already within the target, but a side a neighbour has already
        // split is split here too.
        if (midpoints.ContainsKey(Key(a, b)))
        {
            return Rotate(a, b, c, out p, out q, out r);
        }

        if (midpoints.ContainsKey(Key(b, c)))
        {
            return Rotate(b, c, a, out p, out q, out r);
        }

        if (midpoints.ContainsKey(Key(c, a)))
        {
            return Rotate(c, a, b, out p, out q, out r);
        }

        p = q = r = -1;
        return false;
    }

    private static bool Rotate(int a, int b, int c, out int p, out int q, out int r)
    {
        p = a;
        q = b;
        r = c;
        return true;
    }

    private static (int, int) Key(int i, int j) => i < j ? (i, j) : (j, i);

    /// <summary>
    /// Lays the points out for the GPU, positions then normals, both already rotated into Forma space.
    /// </summary>
    internal static byte[] BuildPayload(TessellatedAnalysisMesh? mesh)
    {
        if (mesh is null)
        {
            return [];
        }

        using var _ = DaylightPerf.Span("build.mesh.payload");
        return BuildPayload(mesh.Points, mesh.Normals, mesh.RevitToForma, mesh.NormalRotation);
    }

    private static byte[] BuildPayload(List<XYZ> points, List<XYZ> normals, Transform revitToForma, Transform rotation)
    {
        // Six floats per point come to 24 bytes, so 1000 points make 24,000 bytes. The normals
        // list must be at least as long as the points list.
        var payload = new byte[points.Count * 6 * sizeof(float)];
        var span = payload.AsSpan();
        int offset = 0;

        for (int i = 0; i < points.Count; i++)
        {
            XYZ position = revitToForma.OfPoint(points[i]);
            XYZ normal = rotation.OfVector(normals[i]);

            offset = WriteSingle(span, offset, position.X);
            offset = WriteSingle(span, offset, position.Y);
            offset = WriteSingle(span, offset, position.Z);
            offset = WriteSingle(span, offset, normal.X);
            offset = WriteSingle(span, offset, normal.Y);
            offset = WriteSingle(span, offset, normal.Z);
        }

        return payload;
    }

    private static int WriteSingle(Span<byte> span, int offset, double value)
    {
        // Doubles are narrowed to float here. Positions are transformed first, so the loss of
        // precision applies to Forma scene coordinates.
        BinaryPrimitives.WriteSingleLittleEndian(span[offset..], (float)value);
        return offset + sizeof(float);
    }

    /// <summary>
    /// Lists each point's direct neighbours.
    /// </summary>
    private static int[][] BuildNeighbors(int pointCount, List<int> triangles)
    {
        var neighbors = new HashSet<int>[pointCount];

        void AddEdge(int from, int to)
        {
            (neighbors[from] ??= []).Add(to);
        }

        // Each triangle adds both directions of each of its three edges. The HashSet drops edges
        // shared by neighbouring triangles.
        for (int i = 0; i + 2 < triangles.Count; i += 3)
        {
            int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
            AddEdge(a, b);
            AddEdge(a, c);
            AddEdge(b, a);
            AddEdge(b, c);
            AddEdge(c, a);
            AddEdge(c, b);
        }

        var result = new int[pointCount][];
        for (int i = 0; i < pointCount; i++)
        {
            // A point no triangle uses gets an empty list rather than null.
            result[i] = neighbors[i] is null ? [] : [.. neighbors[i]];
        }

        return result;
    }

    /// <summary>
    /// Splits the display mesh into chunks of at most <see cref="MaxVerticesPerChunk"/> vertices, so the
    /// graphics driver never has to reference a vertex of it with more than a 16 bit index.
    /// </summary>
    private static List<AnalysisMeshDisplayChunk> BuildDisplayChunks(List<XYZ> points, List<int> triangles)
    {
        var chunks = new List<AnalysisMeshDisplayChunk>();
        var chunk = new AnalysisMeshDisplayChunk();
        var slots = new Dictionary<int, int>();

        for (int i = 0; i + 2 < triangles.Count; i += 3)
        {
            int newVertices = 0;
            for (int corner = 0; corner < 3; corner++)
            {
                if (!slots.ContainsKey(triangles[i + corner]))
                {
                    newVertices++;
                }
            }

            // New corners are counted before any are added, so a triangle is never split across
            // two chunks. Each chunk then stays at 65,535 vertices or fewer, and its indices fit
            // in 16 bits.
            if (chunk.Points.Count + newVertices > MaxVerticesPerChunk)
            {
                Close(chunk, chunks);
                chunk = new AnalysisMeshDisplayChunk();
                // Corners shared with the previous chunk are copied again into the new one.
                // GlobalVertexIndices maps them back to their shared point.
                slots = [];
            }

            for (int corner = 0; corner < 3; corner++)
            {
                int source = triangles[i + corner];
                if (!slots.TryGetValue(source, out int slot))
                {
                    slot = chunk.Points.Count;
                    slots[source] = slot;
                    chunk.Points.Add(points[source]);
                    chunk.GlobalVertexIndices.Add(source);
                }

                chunk.Triangles.Add(slot);
            }
        }

        Close(chunk, chunks);
        return chunks;
    }

    private static void Close(AnalysisMeshDisplayChunk chunk, List<AnalysisMeshDisplayChunk> chunks)
    {
        // A chunk without a whole triangle is thrown away, which also covers the empty chunk left
        // when the input has no triangles.
        if (chunk.Triangles.Count < 3)
        {
            return;
        }

        XYZ? min = null;
        XYZ? max = null;
        foreach (XYZ point in chunk.Points)
        {
            min = Utils.Min(point, min);
            max = Utils.Max(point, max);
        }

        // The box is grown by one foot in internal units on every side.
        XYZ inflation = new XYZ(1, 1, 1);
        chunk.BoundingBox = new Outline(min! - inflation, max! + inflation);
        chunks.Add(chunk);
    }

    /// <summary>
    /// Writes the source and tessellated meshes, the points and a summary out, when diagnostics are on.
    /// </summary>
    private static void DumpDiagnostics(
        IList<ElementMeshGroup> groups,
        TessellatedAnalysisMesh mesh,
        Transform revitToForma,
        string sourceDiagnostics,
        string debugPrefix,
        string debugPath)
    {
        if (!DaylightAnalysisDebugGlb.Enabled)
        {
            return;
        }

        // A failure while writing diagnostics is logged and swallowed, so it never costs the
        // caller the mesh.
        try
        {
            var sourceMeshes = new List<IMesh>();
            sourceMeshes.AddRange(groups.SelectMany(g => g.Meshes).Where(m => m is not null).Select(m => (IMesh)new RevitMeshAdapter(m!)));
            var (sourceVertices, sourceIndices) = MeshCreatorCore.GetTrianglesFromMeshes(
                sourceMeshes, new TransformAdapter(revitToForma), ignoreFacesThatCantBeUsedForML: false);
            DaylightAnalysisDebugGlb.DumpMesh(debugPath, debugPrefix, "daylight_source", sourceVertices, sourceIndices);

            var formaPoints = mesh.ToFormaPoints();
            var formaDisplayPoints = mesh.ToFormaDisplayPoints();
            var tessellatedVertices = new List<double>(formaDisplayPoints.Count * 3);
            foreach (XYZ point in formaDisplayPoints)
            {
                tessellatedVertices.Add(point.X);
                tessellatedVertices.Add(point.Y);
                tessellatedVertices.Add(point.Z);
            }

            DaylightAnalysisDebugGlb.DumpMesh(
                debugPath,
                debugPrefix,
                "daylight_tessellated",
                tessellatedVertices,
                mesh.Triangles.Select(i => (uint)i).ToList());

            DaylightAnalysisDebugGlb.DumpPointBoxes(debugPath, debugPrefix, "daylight_points", formaPoints);

            string[] summary =
            [
                $"source: {sourceDiagnostics}",
                $"elements tessellated: {groups.Count}",
                $"points: {mesh.PointCount}",
                $"triangles: {mesh.Triangles.Count / 3}",
                $"display chunks: {mesh.DisplayChunks.Count}",
                $"coarsest edge: {mesh.CoarsestEdgeInMeters} m",
            ];
            var report = string.Join(Environment.NewLine, summary);
            JournalWriter.WriteComment("Daylight potential analysis mesh: " + report.Replace(Environment.NewLine, ", "));

            // The journal summary is always written while diagnostics are enabled. The text file
            // is written only when a directory is given.
            if (!string.IsNullOrEmpty(debugPath))
            {
                File.WriteAllText(Path.Combine(debugPath, debugPrefix + "_daylight_stats.txt"), report);
            }
        }
        catch (Exception exception)
        {
            JournalWriter.WriteError($"Failed to dump the daylight potential analysis mesh: {exception.Message}");
        }
    }

    /// <summary>
    /// One triangle of a face's sampling mesh, kept whole until the sample has been worked out.
    /// </summary>
    private readonly record struct SampledTriangle(
        XYZ A, XYZ B, XYZ C,
        XYZ NormalA, XYZ NormalB, XYZ NormalC,
        int CornerA, int CornerB, int CornerC);

    /// <summary>
    /// Collects every normal each vertex is seen with, and offsets each (vertex, normal) pair along their
    /// blend, so the triangles meeting at a vertex are pushed off it together.
    /// </summary>
    private sealed class DisplayOffsets
    {
        // Two vertices this close are the same corner.
        private const double MatchToleranceInFeet = 1E-6;

        // Two normals this close to parallel are the same normal.
        private const double SameNormalTolerance = 1E-9;

        // A blended normal shorter than this has all but cancelled out.
        private const double CancelledNormalTolerance = 1E-3;

        // A vertex's slots whose normals point further apart than this average away to nothing, which
        // is what a fold-over vertex is.
        private const double OpposingFaceDot = -0.5;

        // A blend that strays further than this from the slot's own normal is not used.
        private const double MinimumAlignment = 0.5;

        // The size of the grid cells vertices are looked up in.
        private const double CellSizeInFeet = 0.001;

        private readonly double _inflationInFeet;

        // One record per RVT vertex, in a single contiguous column per field.
        private readonly Dictionary<(long, long, long), int> _cellFirstCorner = [];
        private readonly List<int> _cornerNextInCell = [];
        private readonly List<double> _cornerX = [], _cornerY = [], _cornerZ = [];
        private readonly List<int> _cornerFirstSlot = [];

        // One slot per (vertex, normal) pair. Slots sharing a vertex are chained through _slotNext.
        private readonly List<double> _slotX = [], _slotY = [], _slotZ = [];
        private readonly List<int> _slotNext = [], _slotCorner = [];
        private readonly List<XYZ?> _slotOffset = [];

        #region Life cycle

        /// <summary>
        /// The same inflation applies to every slot, so all display points sit the same distance
        /// off their surfaces.
        /// </summary>
        internal DisplayOffsets(double inflationInFeet) => _inflationInFeet = inflationInFeet;

        #endregion

        #region Read

        /// <summary>
        /// The amount one sample is moved off its own surface.
        /// </summary>
        internal XYZ For(int slot, XYZ ownNormal)
        {
            if (slot < 0)
            {
                return ownNormal * _inflationInFeet;
            }

            // The offset is computed lazily and then cached per slot. Every triangle that shares
            // the slot therefore gets the same displacement, and that keeps the display mesh
            // closed.
            return _slotOffset[slot] ??= Compute(slot, ownNormal);
        }

        private XYZ Compute(int slot, XYZ ownNormal)
        {
            double nx = _slotX[slot], ny = _slotY[slot], nz = _slotZ[slot];

            double sx = 0, sy = 0, sz = 0;
            int slots = 0;
            for (int other = _cornerFirstSlot[_slotCorner[slot]]; other >= 0; other = _slotNext[other])
            {
                double ox = _slotX[other], oy = _slotY[other], oz = _slotZ[other];
                // Slots facing more or less away from this one are left out of the blend.
                // Otherwise the two sides of a thin wall or fold would average to nearly zero at
                // their shared vertex.
                if (ox * nx + oy * ny + oz * nz <= OpposingFaceDot)
                {
                    continue;
                }

                sx += ox;
                sy += oy;
                sz += oz;
                slots++;
            }

            var own = ownNormal * _inflationInFeet;
            // A slot with no partner that points the same general way keeps its own normal. That
            // partner count includes the slot itself, because its dot product with itself is about
            // 1.
            if (slots < 2)
            {
                return own;
            }

            double length = Math.Sqrt(sx * sx + sy * sy + sz * sz);
            if (length < CancelledNormalTolerance)
            {
                return own;
            }

            sx /= length;
            sy /= length;
            sz /= length;

            // For example, three faces at a box corner blend to about (0.577, 0.577, 0.577). Its
            // dot product with each face is 0.577, which is above 0.5, so the blend is used.
            // Flatter or more skewed blends fall back to the slot's own normal.
            if (sx * nx + sy * ny + sz * nz < MinimumAlignment)
            {
                return own;
            }

            return new XYZ(sx * _inflationInFeet, sy * _inflationInFeet, sz * _inflationInFeet);
        }

        #endregion

        #region Write

        internal int Add(XYZ position, XYZ normal)
        {
            if (normal is null || normal.IsZeroLength())
            {
                return -1;
            }

            double x = position.X, y = position.Y, z = position.Z;

            var cell = Cell(x, y, z);
            int corner = Find(x, y, z, cell);
            if (corner < 0)
            {
                corner = _cornerX.Count;
                _cornerX.Add(x);
                _cornerY.Add(y);
                _cornerZ.Add(z);
                _cornerFirstSlot.Add(-1);
                // Corners in one cell form a singly linked list, with the newest corner at its
                // head. -1 ends the list, just as it ends the slot chains.
                _cornerNextInCell.Add(_cellFirstCorner.TryGetValue(cell, out int previous) ? previous : -1);
                _cellFirstCorner[cell] = corner;
            }

            double nx = normal.X, ny = normal.Y, nz = normal.Z;

            // A normal the corner already holds reuses its slot.
            for (int check = _cornerFirstSlot[corner]; check >= 0; check = _slotNext[check])
            {
                // The dot product is taken without normalizing, so this test assumes the incoming
                // normals are unit length. Otherwise a longer vector could pass or fail the 1 -
                // 1E-9 threshold for the wrong reason.
                if (_slotX[check] * nx + _slotY[check] * ny + _slotZ[check] * nz > 1 - SameNormalTolerance)
                {
                    return check;
                }
            }

            int slot = _slotX.Count;
            _slotX.Add(nx);
            _slotY.Add(ny);
            _slotZ.Add(nz);
            // The new slot goes at the head of its corner's chain. Compute walks the whole chain,
            // so the order of slots makes no difference to the blend.
            _slotNext.Add(_cornerFirstSlot[corner]);
            _slotCorner.Add(corner);
            _slotOffset.Add(null);
            _cornerFirstSlot[corner] = slot;

            return slot;
        }

        private static (long, long, long) Cell(double x, double y, double z) =>
            ((long)Math.Floor(x / CellSizeInFeet), (long)Math.Floor(y / CellSizeInFeet), (long)Math.Floor(z / CellSizeInFeet));

        private int Find(double x, double y, double z, (long, long, long) cell)
        {
            int corner = FindIn(cell, x, y, z);
            if (corner >= 0)
            {
                return corner;
            }

            // A vertex within tolerance can only sit in a neighbouring cell when the point lies that close
            // to its own cell's edge. A point well inside its cell, which a freshly cut triangle almost
            // always is, spills nowhere at all and costs nothing more than the find above.
            var (lowX, highX) = Reach(x, cell.Item1);
            var (lowY, highY) = Reach(y, cell.Item2);
            var (lowZ, highZ) = Reach(z, cell.Item3);
            if (lowX == 0 && highX == 0 && lowY == 0 && highY == 0 && lowZ == 0 && highZ == 0)
            {
                return -1;
            }

            for (var dx = lowX; dx <= highX; dx++)
            for (var dy = lowY; dy <= highY; dy++)
            for (var dz = lowZ; dz <= highZ; dz++)
            {
                if (dx == 0 && dy == 0 && dz == 0)
                {
                    continue;
                }

                corner = FindIn((cell.Item1 + dx, cell.Item2 + dy, cell.Item3 + dz), x, y, z);
                if (corner >= 0)
                {
                    return corner;
                }
            }

            return -1;
        }

        /// <summary>
        /// Which neighbouring cell, if either, a point this close to its own cell's edge spills into.
        /// </summary>
        private static (long Down, long Up) Reach(double coordinate, long cell)
        {
            double fromStart = coordinate - cell * CellSizeInFeet,
                fromEnd = (cell + 1) * CellSizeInFeet - coordinate;

            return (
                fromStart <= MatchToleranceInFeet ? -1 : 0,
                fromEnd <= MatchToleranceInFeet ? 1 : 0);
        }

        private int FindIn((long, long, long) cell, double x, double y, double z)
        {
            if (!_cellFirstCorner.TryGetValue(cell, out int corner))
            {
                return -1;
            }

            for (; corner >= 0; corner = _cornerNextInCell[corner])
            {
                double dx = _cornerX[corner] - x, dy = _cornerY[corner] - y, dz = _cornerZ[corner] - z;
                // The squared distance is compared with 1E-12, which is the square of
                // MatchToleranceInFeet (1E-6), so this accepts corners within that tolerance even
                // though the constant's name speaks of normals.
                if (dx * dx + dy * dy + dz * dz <= DegenerateNormalTolerance)
                {
                    return corner;
                }
            }

            return -1;
        }

        #endregion
    }

    /// <summary>
    /// One face's patch of the sampling mesh: its shared points, already welded, and the triangles still
    /// to split.
    /// </summary>
    private sealed class FacePatch
    {
        private readonly List<XYZ> _points = [], _displayPoints = [], _normals = [];
        private readonly List<int> _triangles = [];

        // Keyed by position and normal together, so two triangles corner to corner over the same vertex
        // matching up is itself proof that they are one surface: that welds where a face meets the faces
        // around it while letting the two sides of a fold-over vertex stay apart.
        private readonly Dictionary<(double, double, double, double, double, double), int> _weld = [];

        // One point per edge, so the two triangles sharing it split it once and still share a vertex.
        private readonly Dictionary<(int, int), int> _midpoints = [];

        // Open-ended so that a fine target next to a coarse element does not blow the stack up.
        private readonly Stack<(int A, int B, int C)> _pending = [];

        #region Write

        /// <summary>
        /// Adds one sampled triangle with each corner's normal and display offset; a triangle two of whose
        /// corners weld together is dropped.
        /// </summary>
        internal void AddTriangle(
            XYZ a, XYZ normalA, XYZ offsetA,
            XYZ b, XYZ normalB, XYZ offsetB,
            XYZ c, XYZ normalC, XYZ offsetC)
        {
            int ia = Add(a, normalA, a + offsetA);
            int ib = Add(b, normalB, b + offsetB);
            int ic = Add(c, normalC, c + offsetC);

            // A triangle with two corners welded into one has no area, so it is dropped before it
            // can be split.
            if (ia == ib || ib == ic || ia == ic)
            {
                return;
            }

            _pending.Push((ia, ib, ic));
        }

        /// <remarks>
        /// Depth first and global rather than per source triangle: a vertex shared between two of them has
        /// to be cut the same way and end up with one position, and both of those are much harder once a
        /// pair of triangles has been finished off on its own.
        /// </remarks>
        internal void SubdivideAndAppend(
            double targetInFeet,
            bool forceMinimumSplit,
            List<XYZ> points,
            List<XYZ> displayPoints,
            List<XYZ> normals,
            List<int> triangles)
        {
            // A door panel or window pane can fit the target without being split at all, so it is always
            // split at least once.
            if (forceMinimumSplit)
            {
                // The forced split happens before the target loop, so every pending triangle is
                // halved at least once.
                ForceOneSplit();
            }

            while (_pending.Count > 0)
            {
                var (a, b, c) = _pending.Pop();

                // A triangle that gets split is replaced by its two halves. The halves are tested
                // again on a later pop, so splitting goes on until no edge is over the target and
                // no side has a midpoint from a neighbour.
                if (TryPickSplitEdge(_points, _midpoints, targetInFeet, a, b, c, out int p, out int q, out int r))
                {
                    int midpoint = Midpoint(p, q);
                    _pending.Push((p, midpoint, r));
                    _pending.Push((midpoint, q, r));
                    continue;
                }

                _triangles.Add(a);
                _triangles.Add(b);
                _triangles.Add(c);
            }

            // A face whose triangles were all dropped as degenerate appends nothing.
            if (_triangles.Count == 0)
            {
                return;
            }

            Append(points, displayPoints, normals, triangles);
        }

        /// <summary>
        /// Splits the longest edge of every pending triangle once, whatever the target.
        /// </summary>
        private void ForceOneSplit()
        {
            // A snapshot is taken first because the halves are pushed back onto the same stack.
            // Each original triangle is split exactly once here, and the halves then go through
            // the normal target loop.
            var triangles = _pending.ToList();
            _pending.Clear();

            foreach (var (a, b, c) in triangles)
            {
                double ab = _points[a].DistanceTo(_points[b]);
                double bc = _points[b].DistanceTo(_points[c]);
                double ca = _points[c].DistanceTo(_points[a]);

                double longest = Math.Max(ab, Math.Max(bc, ca));
                int p, q, r;
                if (longest == ab)
                {
                    p = a;
                    q = b;
                    r = c;
                }
                else if (longest == bc)
                {
                    p = b;
                    q = c;
                    r = a;
                }
                else
                {
                    p = c;
                    q = a;
                    r = b;
                }

                int midpoint = Midpoint(p, q);
                _pending.Push((p, midpoint, r));
                _pending.Push((midpoint, q, r));
            }
        }

        /// <summary>
        /// Halves an edge, reusing the point if that edge has been halved before.
        /// </summary>
        private int Midpoint(int i, int j)
        {
            var key = Key(i, j);
            // A reused midpoint is how the two triangles on either side of an edge end up sharing
            // a vertex.
            if (_midpoints.TryGetValue(key, out int midpoint))
            {
                return midpoint;
            }

            var point = (_points[i] + _points[j]) / 2;
            // The display point is halved between the two endpoints' display points. It is not
            // recomputed from the offsets, so a midpoint sits on the straight line between its
            // already offset endpoints.
            var displayPoint = (_displayPoints[i] + _displayPoints[j]) / 2;
            var normal = _normals[i] + _normals[j];
            double length = normal.GetLength();
            // If the two normals cancel, for example across a fold, the first endpoint's normal is
            // kept so the midpoint still has a unit normal.
            normal = length < DegenerateNormalTolerance ? _normals[i] : normal / length;

            int created = Add(point, normal, displayPoint);
            _midpoints[key] = created;
            return created;
        }

        private int Add(XYZ point, XYZ normal, XYZ displayPoint)
        {
            // The key holds exact doubles with no tolerance. Only corners with bit-identical
            // position and normal weld here, and a midpoint computed twice from the same pair of
            // indices gives identical bits.
            var key = (point.X, point.Y, point.Z, normal.X, normal.Y, normal.Z);
            if (_weld.TryGetValue(key, out int existing))
            {
                return existing;
            }

            int index = _points.Count;
            _points.Add(point);
            _displayPoints.Add(displayPoint);
            _normals.Add(normal);
            _weld[key] = index;
            return index;
        }

        private void Append(List<XYZ> points, List<XYZ> displayPoints, List<XYZ> normals, List<int> triangles)
        {
            // Only the corners the split actually used are carried over; the patch holds every
            // point it ever produced.
            var remap = new int[_points.Count];
            Array.Fill(remap, -1);

            // New indices are handed out in the order the triangles first use them. Patch points
            // that only existed inside a split triangle never reach the output.
            foreach (int source in _triangles)
            {
                if (remap[source] < 0)
                {
                    // Output indices continue from the points already there, so each face's
                    // triangles refer to global positions in the shared lists.
                    remap[source] = points.Count;
                    points.Add(_points[source]);
                    displayPoints.Add(_displayPoints[source]);
                    normals.Add(_normals[source]);
                }
            }

            foreach (int source in _triangles)
            {
                triangles.Add(remap[source]);
            }
        }

        #endregion
    }
}
