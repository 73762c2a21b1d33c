using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.FCC.RevitAdapter;
using Autodesk.Revit.Addin.FormaAnalysisUI.Core.Abstractions;
using Autodesk.Revit.DB;
using AddInJournalClient;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.UI;
using Autodesk.Revit.FCC.FormaAnalysis;
namespace Autodesk.Revit.Addin.FormaAnalysisUI.Geometry;

/// <summary>
/// Collects the element meshes for the daylight potential analysis: the building envelope,
/// the always-included categories and the curved walls, from the host document and its links.
/// </summary>
internal static class DaylightAnalysisMeshSource
{
    /// <summary>
    /// One link provider instance is shared by every call to this class.
    /// </summary>
    private static readonly RevitLinkProvider s_linkProvider = new RevitLinkProvider();

    // The point-generating categories, kept as a set for constant-time element category lookups.
    private static readonly HashSet<BuiltInCategory> s_pointGeneratingCategories =
        [.. GetPointGeneratingCategories()];

    // Meshes whose bounding box footprint is below 0.002 m² are dropped.
    private static readonly double s_minimumFaceAreaInSquareFeet =
        UnitUtils.ConvertToInternalUnits(0.002, UnitTypeId.SquareMeters);

    // The categories the envelope can cover; they are not collected by category on their own.
    private static readonly HashSet<BuiltInCategory> s_envelopeCapableCategories =
        [
            BuiltInCategory.OST_Walls,
            BuiltInCategory.OST_Floors,
            BuiltInCategory.OST_Roofs,
            BuiltInCategory.OST_Ceilings,
            BuiltInCategory.OST_Columns,
            BuiltInCategory.OST_StructuralColumns,
            (BuiltInCategory)(-2001263)
        ];

    /// <summary>
    /// The categories the daylight potential mesh always collects: the point-generating
    /// categories followed by the geometry-only ones.
    /// </summary>
    internal static IList<BuiltInCategory> GetAlwaysIncludedCategories()
    {
        IList<BuiltInCategory> pointGenerating = GetPointGeneratingCategories();
        IList<BuiltInCategory> geometryOnly = GetGeometryOnlyCategories();

        return [.. pointGenerating, .. geometryOnly];
    }

    /// <summary>
    /// Every category the daylight potential mesh collects - always included plus the
    /// envelope-capable ones.
    /// </summary>
    internal static IList<BuiltInCategory> GetCollectedCategories()
    {
        List<BuiltInCategory> collected = [];
        // Union drops the repeats. Walls, floors, roofs, ceilings and columns appear both in the
        // always-included list and in the envelope-capable set.
        collected.AddRange(GetAlwaysIncludedCategories().Union(s_envelopeCapableCategories));
        return collected;
    }

    /// <summary>
    /// The categories whose elements generate analysis points.
    /// </summary>
    internal static IList<BuiltInCategory> GetPointGeneratingCategories()
    {
        return
            [
                BuiltInCategory.OST_Doors,
                BuiltInCategory.OST_Mass,
                BuiltInCategory.OST_GenericModel,
                BuiltInCategory.OST_Walls,
                BuiltInCategory.OST_CurtainWallPanels,
                BuiltInCategory.OST_CurtainWallMullions,
                BuiltInCategory.OST_Windows,
                (BuiltInCategory)(-2000182),
                (BuiltInCategory)(-2000181)
        ];
    }

    /// <summary>
    /// Categories the daylight potential mesh collects that do not generate analysis points.
    /// </summary>
    internal static IList<BuiltInCategory> GetGeometryOnlyCategories()
    {
        return
        [
            (BuiltInCategory)(-2000321),
            BuiltInCategory.OST_Floors,
            BuiltInCategory.OST_Roofs,
            BuiltInCategory.OST_Ceilings,
            BuiltInCategory.OST_Site,
            BuiltInCategory.OST_Columns,
            BuiltInCategory.OST_StructuralColumns,
            BuiltInCategory.OST_StructuralFraming,
            (BuiltInCategory)(-2000175),
            BuiltInCategory.OST_Stairs
        ];
    }

    internal static DaylightAnalysisSource Collect(
        Document document,
        string debugPrefix,
        string debugPath,
        AnalysisViewContext analysisContext = null)
    {
        List<ElementMeshGroup> groups = [];

        // A null or invalidated document yields an empty source rather than an error.
        if (document == null || !document.IsValidObject)
        {
            return new DaylightAnalysisSource();
        }

        HashSet<(ElementId Link, ElementId Element)> seen = [];
        Dictionary<Document, HashSet<ElementId>> primaryDesignOptions = [];
        CollectStats stats = new CollectStats();

        // The analysed view decides which design options of the host document count.
        if (analysisContext?.View != null && analysisContext.View.IsValidObject)
        {
            // Seeding the cache for the host document makes the design options shown in the
            // analysed view replace the host's primary options in every design option check below.
            // Linked documents still use their primary options.
            primaryDesignOptions[document] = analysisContext.DesignOptionIds;
        }

        // Null when no open view is known; then nothing is treated as hidden.
        HashSet<ElementId> visibleInOpenView =
            GetElementsVisibleInOpenViews(document, analysisContext);

        IList<LinkElementId> linkElementIds = GetEnvelopeElementIds(document);
        stats.FromEnvelope = linkElementIds.Count;

        foreach (LinkElementId linkElementId in linkElementIds)
        {
            // Envelope elements that come from links are always treated as visible. The open-view
            // set holds host element ids only.
            bool visible = !IsHostElement(linkElementId)
            || IsVisibleInOpenView(linkElementId.HostElementId, visibleInOpenView);
            AddGroup(document, linkElementId, seen, primaryDesignOptions, groups, stats, visible);
        }

        IList<ElementId> geometryElementIds = GetAlwaysIncludedElementIds(document);
        stats.FromCategories = geometryElementIds.Count;

        foreach (ElementId elementId in geometryElementIds)
        {
            bool visible = IsVisibleInOpenView(elementId, visibleInOpenView);
            AddGroup(document, new LinkElementId(elementId), seen, primaryDesignOptions, groups, stats, visible);
        }

        IList<ElementId> curvedElementIds = GetCurvedWallElementIds(document);
        stats.FromCurvedWalls = curvedElementIds.Count;

        foreach (ElementId elementId in curvedElementIds)
        {
            bool visible = IsVisibleInOpenView(elementId, visibleInOpenView);
            AddGroup(document, new LinkElementId(elementId), seen, primaryDesignOptions, groups, stats, visible);
        }

        // For the host document these are the view's shown options when an analysis view was
        // given, and the primary options otherwise.
        HashSet<ElementId> primaryOptionIds = GetPrimaryDesignOptionIds(document, primaryDesignOptions);
        IList<ILinkInstance> scenarioLinks = GetScenarioLinks(document);

        foreach (ILinkInstance scenarioLink in scenarioLinks)
        {
            if (scenarioLink is not RevitLinkInstanceAdapter adapter)
            {
                continue;
            }

            RevitLinkInstance rli = adapter.NativeLinkInstance;

            if (rli == null)
            {
                continue;
            }

            // A link placed in a secondary design option is skipped.
            if (rli.DesignOption != null && !primaryOptionIds.Contains(rli.DesignOption.Id))
            {
                stats.SecondaryDesignOptions++;
                continue;
            }

            Document linkDocument = rli.GetLinkDocument();

            if (linkDocument == null || !linkDocument.IsValidObject)
            {
                stats.UnresolvedLinks++;
                continue;
            }

            stats.Links++;
            Transform linkTransform = rli.GetTransform();

            IList<LinkElementId> linkedEnvelopeElementIds = GetEnvelopeElementIds(linkDocument);
            stats.FromEnvelopeInLinks += linkedEnvelopeElementIds.Count;

            foreach (LinkElementId linkedEnvelopeElementId in linkedEnvelopeElementIds)
            {
                if (linkedEnvelopeElementId == null)
                {
                    continue;
                }

                ElementId linkedElementId = linkedEnvelopeElementId.HostElementId;

                // A linked envelope entry without a valid element in the link document sits in a
                // further nested link, and that is not followed.
                if (!IsValid(linkedElementId))
                {
                    stats.NestedLinks++;
                    continue;
                }

                AddResolvedGroup(
                    linkDocument,
                    linkedElementId,
                    rli.Id,
                    linkTransform,
                    seen,
                    primaryDesignOptions,
                    groups,
                    stats,
                    true);
            }

            IList<ElementId> linkedGeometryElementIds = GetAlwaysIncludedElementIds(linkDocument);
            stats.FromCategoriesInLinks += linkedGeometryElementIds.Count;

            foreach (ElementId elementId in linkedGeometryElementIds)
            {
                AddResolvedGroup(
                    linkDocument,
                    elementId,
                    rli.Id,
                    linkTransform,
                    seen,
                    primaryDesignOptions,
                    groups,
                    stats,
                    true);
            }

            IList<ElementId> linkedCurvedElementIds = GetCurvedWallElementIds(linkDocument);
            stats.FromCurvedWallsInLinks += linkedCurvedElementIds.Count;

            foreach (ElementId elementId in linkedCurvedElementIds)
            {
                AddResolvedGroup(
                    linkDocument,
                    elementId,
                    rli.Id,
                    linkTransform,
                    seen,
                    primaryDesignOptions,
                    groups,
                    stats,
                    true);
            }
        }

        stats.Collected = groups.Count;
        // Point-generating elements that are hidden in the open views are still collected, but
        // they are counted apart from the point-generating total.
        stats.PointGenerating = groups.Count(group => group.GeneratesPoints && group.VisibleInOpenView);
        stats.NotVisibleInOpenView = groups.Count(group => group.GeneratesPoints && !group.VisibleInOpenView);
        var diagnostics = stats.ToString();
        JournalWriter.WriteComment($"Daylight potential analysis mesh source: {diagnostics}.");

        return new DaylightAnalysisSource
        {
            Groups = groups,
            Diagnostics = diagnostics,
            ScenarioLinks = scenarioLinks
        };
    }

    /// <summary>
    /// Builds the blocking volume payload for the debug export from the collected meshes and
    /// the cached blocking volume GLB data. A failure here is reported and yields an empty
    /// payload.
    /// </summary>
    internal static byte[] BuildBlockingVolumeGlb(
        Document document,
        IList<ElementMeshGroup> groups,
        string debugPrefix,
        string debugPath)
    {
        try
        {
            List<(byte[] Glb, Transform Transform)> cachedGlbs =
                GlbFormat.GetCachedGLBData(document, RepresentationType.BlockingVolume);

            List<IMesh> meshes =
            [
                .. groups
                .SelectMany(group => group.Meshes)
                .Where(mesh => mesh != null)
                .Select(mesh => (IMesh)new RevitMeshAdapter(mesh))
            ];

            IList<IMesh> nativeMeshes = meshes;

            // With neither live meshes nor cached data, no GLB is built and the payload is empty.
            if (nativeMeshes.Count == 0 && cachedGlbs.Count == 0)
            {
                return [];
            }

            // The project position's angle at the internal origin is passed along with the meshes
            // to the GLB export.
            var projectAngle = document.ActiveProjectLocation.GetProjectPosition(XYZ.Zero).Angle;

            return GlbFormat.BuildGlbFromMesh(
                nativeMeshes,
                projectAngle,
                cachedGlbs,
                "blocking",
                false,
                debugPrefix,
                debugPath);
        }
        catch (Exception exception)
        {
            // The failure is journaled and an empty payload returned, so the debug export never
            // aborts the collection.
            JournalWriter.WriteError($"Failed to build the daylight potential blocking volume payload: {exception.Message}");
            return [];
        }
    }

    private sealed class CollectStats
    {
        internal int FromEnvelope;
        internal int FromEnvelopeInLinks;
        internal int NestedLinks;
        internal int FromCategories;
        internal int FromCategoriesInLinks;
        internal int FromCurvedWalls;
        internal int FromCurvedWallsInLinks;
        internal int Links;
        internal int Duplicates;
        internal int UnresolvedLinks;
        internal int MissingElements;
        internal int SecondaryDesignOptions;
        internal int WithoutGeometry;
        internal int Collected;
        internal int PointGenerating;
        internal int NotVisibleInOpenView;

        public override string ToString()
        {
            var diagnostics =
                $"host envelope {FromEnvelope}, host categories {FromCategories}," +
                $" {Links} links contributing envelope {FromEnvelopeInLinks} and categories {FromCategoriesInLinks}";

            diagnostics += $", curved walls {FromCurvedWalls} and {FromCurvedWallsInLinks} in links";

            return
                $"{diagnostics}" +
                $" -> collected {Collected} ({PointGenerating} point-generating, {NotVisibleInOpenView} of those barred for not being visible in an open view)" +
                $" (duplicates {Duplicates}, unresolved links {UnresolvedLinks}, nested links skipped {NestedLinks}," +
                $" missing {MissingElements}, secondary design options {SecondaryDesignOptions}," +
                $" no geometry {WithoutGeometry})";
        }
    }

    private static IList<LinkElementId> GetEnvelopeElementIds(Document document)
    {
        try
        {
            BuildingEnvelopeAnalyzerOptions options = new BuildingEnvelopeAnalyzerOptions();
            BuildingEnvelopeAnalyzer analyzer = BuildingEnvelopeAnalyzer.Create(document, options);

            // A null result from the analyzer is treated as an empty envelope.
            return analyzer.GetBoundingElements() ?? [];
        }
        catch (Autodesk.Revit.Exceptions.InvalidOperationException)
        {
            // When the envelope analyzer cannot run, this document contributes no envelope
            // elements, but the category and curved-wall passes still run.
            return [];
        }
    }

    // A host element carries no valid link instance id.
    private static bool IsHostElement(LinkElementId linkElementId) =>
    linkElementId != null && !IsValid(linkElementId.LinkInstanceId);

    // No tracked view means every element counts as visible.
    private static bool IsVisibleInOpenView(ElementId elementId, HashSet<ElementId> visibleInOpenView) =>
        visibleInOpenView == null || visibleInOpenView.Contains(elementId);

    // The point-generating categories as the candidate filter for the open-view visibility.
    internal static ElementFilter CreateVisibilityCandidateFilter() =>
        new ElementMulticategoryFilter(GetPointGeneratingCategories());

    // The ids of the open views of the document. Null when the UI view list is
    // unavailable.
    private static IEnumerable<ElementId> GetOpenModelViewIds(Document document)
    {
        IList<UIView> uiViews = new UIDocument(document).GetOpenUIViews();

        // A null view list propagates as null, which makes the caller treat every element as
        // visible.
        return uiViews?.Select(uiView => uiView.ViewId);
    }

    // The union, across open model and drawing views, of the point-generating elements
    // shown in each view, minus elements outside an active section box or section crop
    // and outside a plan view's range. Null when no open views are known or the
    // collection fails.
    private static HashSet<ElementId> GetElementsVisibleInOpenViews(
        Document document,
        AnalysisViewContext analysisContext)
    {
        try
        {
            // Open view ids from the context take precedence even when that list is empty. An
            // empty list yields an empty set, not null, so no element counts as visible.
            IEnumerable<ElementId> openViewIds = analysisContext?.OpenViewIds
            ?? GetOpenModelViewIds(document);

            if (openViewIds == null)
            {
                return null;
            }

            // The phase and design-option filter of the analysed view, when a context was supplied.
            ElementFilter activeViewRuleFilter =
            analysisContext == null
                ? null
                : GetAnalysisViewFilter(document, analysisContext.View, analysisContext.DesignOptionIds);

            ElementFilter candidateFilter = CreateVisibilityCandidateFilter();
            HashSet<ElementId> visible = [];

            foreach (ElementId viewId in openViewIds)
            {
                // Ids that do not resolve to a model or drawing view, such as schedules, add
                // nothing to the set.
                if (document.GetElement(viewId) is not View view || !Utils.IsModelDrawingViewType(view.ViewType))
                {
                    continue;
                }

                (XYZ Min, XYZ Max)? sectionBox = GetActiveSectionBoxWorldExtents(view) ?? GetActiveSectionCropWorldExtents(view);

                (double Floor, double Ceiling)? planRange = GetPlanViewRangeWorldExtents(document, view);

                FilteredElementCollector candidateCollector =
                new FilteredElementCollector(document, view.Id)
                .WhereElementIsNotElementType()
                .WherePasses(candidateFilter);

                if (activeViewRuleFilter != null)
                {
                    candidateCollector.WherePasses(activeViewRuleFilter);
                }

                foreach (ElementId elementId in candidateCollector.ToElementIds())
                {
                    // An element visible in any one open view stays visible, so later views skip
                    // the bounding box tests for it.
                    if (visible.Contains(elementId))
                    {
                        continue;
                    }

                    if (sectionBox.HasValue || planRange.HasValue)
                    {
                        BoundingBoxXYZ elementBox = document.GetElement(elementId)?.get_BoundingBox(view);

                        // An element without a bounding box in this view is kept. It is dropped
                        // only when it misses an active section box or crop, or lies outside the
                        // plan range.
                        if (elementBox != null
                            && ((sectionBox.HasValue && !IntersectsBox(elementBox, sectionBox.Value))
                                || (planRange.HasValue && !IntersectsElevationRange(elementBox, planRange.Value))))
                        {
                            continue;
                        }
                    }

                    visible.Add(elementId);
                }
            }

            return visible;
        }
        catch (Exception exception)
        {
            JournalWriter.WriteError(
                $"Collecting the open-view visibility for the daylight potential mesh failed: {exception.Message}");
            return null;
        }
    }

    // The analysed view's filter: its phase status part and the exclusion of every design
    // option it does not show. Null when neither part applies.
    private static ElementFilter GetAnalysisViewFilter(
        Document document,
        View analysisView,
        HashSet<ElementId> shownOptions)
    {
        if (analysisView == null || !analysisView.IsValidObject)
        {
            return null;
        }

        IList<ElementFilter> conjuncts = [];

        ElementFilter phaseStatusFilter = GetPhaseStatusFilter(document, analysisView);

        if (phaseStatusFilter != null)
        {
            conjuncts.Add(phaseStatusFilter);
        }

        // Every design option the view does not show is excluded.
        IList<Autodesk.Revit.DB.Element> designOptions =
            new FilteredElementCollector(document).OfClass(typeof(DesignOption)).ToElements();

        foreach (Autodesk.Revit.DB.Element option in designOptions)
        {
            if (shownOptions.Contains(option.Id))
            {
                continue;
            }

            // The inverted filter passes elements that are not in this option. Adding one filter
            // per unshown option, joined with AND, removes every element of those options.
            conjuncts.Add(new ElementDesignOptionFilter(option.Id, true));
        }

        // A single part is returned as is, because LogicalAndFilter requires at least two filters.
        return conjuncts.Count switch
        {
            0 => null,
            1 => conjuncts[0],
            _ => new LogicalAndFilter(conjuncts)
        };
    }

    // The design options shown in the view: per option set, every option that has an element
    // collected in the view; when none has, the active design option of the set, or else its
    // primary option.
    internal static HashSet<ElementId> GetDesignOptionsShownInView(Document document, View view)
    {
        HashSet<ElementId> shown = [];

        if (document == null || view == null || !view.IsValidObject)
        {
            return shown;
        }

        ElementId editedOptionId = DesignOption.GetActiveDesignOptionId(document);
        Dictionary<ElementId, List<DesignOption>> optionsBySet = [];

        foreach (DesignOption option in
            new FilteredElementCollector(document).OfClass(typeof(DesignOption)).Cast<DesignOption>())
        {
            // Options whose set cannot be read are grouped together under InvalidElementId.
            ElementId setId =
                option.get_Parameter(BuiltInParameter.OPTION_SET_ID)?.AsElementId()
                ?? ElementId.InvalidElementId;

            if (!optionsBySet.TryGetValue(setId, out List<DesignOption> options))
            {
                optionsBySet[setId] = options = [];
            }

            options.Add(option);
        }

        foreach (List<DesignOption> options in optionsBySet.Values)
        {
            var anyShown = false;

            foreach (DesignOption option in options)
            {
                ElementId remaining =
                    new FilteredElementCollector(document, view.Id)
                    .WherePasses(new ElementDesignOptionFilter(option.Id))
                    .FirstElementId();

                // FirstElementId yields InvalidElementId when the view collects no element of this
                // option.
                if (remaining != null && !remaining.Equals(ElementId.InvalidElementId))
                {
                    shown.Add(option.Id);
                    anyShown = true;
                }
            }

            if (!anyShown)
            {
                // The option being edited takes precedence over the set's primary option. A set
                // with neither adds nothing.
                DesignOption fallback =
                    options.FirstOrDefault(option => option.Id.Equals(editedOptionId))
                    ?? options.FirstOrDefault(option => option.IsPrimary);

                if (fallback != null)
                {
                    shown.Add(fallback.Id);
                }
            }
        }

        return shown;
    }

    // The view's phase with the element statuses its phase filter does not hide. Null when
    // the view has no phase.
    private static ElementFilter GetPhaseStatusFilter(Document document, View phaseView)
    {
        ElementId ephaseId =
            phaseView.get_Parameter(BuiltInParameter.VIEW_PHASE)?.AsElementId();

        if (ephaseId == null || document.GetElement(ephaseId) is not Phase)
        {
            return null;
        }

        ElementId ephaseFilterId =
            phaseView.get_Parameter(BuiltInParameter.VIEW_PHASE_FILTER)?.AsElementId();

        PhaseFilter ephaseFilter =
            ephaseFilterId == null ? null : document.GetElement(ephaseFilterId) as PhaseFilter;

        // Without a phase filter every status is kept; None is always kept.
        List<ElementOnPhaseStatus> visibleStatuses = [];

        foreach (ElementOnPhaseStatus status in Enum.GetValues<ElementOnPhaseStatus>())
        {
            // The None status is always kept, so elements without phase information are never
            // hidden by this filter.
            if (status == ElementOnPhaseStatus.None
                || ephaseFilter == null
                || ephaseFilter.GetPhaseStatusPresentation(status) != PhaseStatusPresentation.DontShow)
            {
                visibleStatuses.Add(status);
            }
        }

        return new ElementPhaseStatusFilter(ephaseId, visibleStatuses);
    }

    // The axis-aligned world box of a view's active section box; null when the view is
    // not a 3D view, the section box is inactive, or there is no box.
    internal static (XYZ Min, XYZ Max)? GetActiveSectionBoxWorldExtents(View view)
    {
        if (view is not View3D view3D || !view3D.IsSectionBoxActive)
        {
            return null;
        }

        BoundingBoxXYZ box = view3D.GetSectionBox();
        return box == null ? null : WorldExtentsOf(box);
    }

    // The axis-aligned world box of a section view's active crop box. Null for any
    // view other than a ViewSection, or when its crop is inactive.
    private static (XYZ Min, XYZ Max)? GetActiveSectionCropWorldExtents(View view)
    {
        if (view is not ViewSection)
        {
            return null;
        }

        if (!view.CropBoxActive)
        {
            return null;
        }

        BoundingBoxXYZ cropBox = view.CropBox;
        return cropBox == null ? null : WorldExtentsOf(cropBox);
    }

    // The eight corners of a box under its transform, as the axis-aligned world extent.
    internal static (XYZ Min, XYZ Max) WorldExtentsOf(BoundingBoxXYZ box)
    {
        XYZ min = null;
        XYZ max = null;

        for (var index = 0; index < 8; index++)
        {
            // Bits 0, 1 and 2 of the index pick Min or Max for X, Y and Z. For example, index 5
            // (binary 101) gives (Max.X, Min.Y, Max.Z), so the eight indexes cover every corner
            // exactly once.
            XYZ corner = new XYZ(
                (index & 1) == 0 ? box.Min.X : box.Max.X,
                (index & 2) == 0 ? box.Min.Y : box.Max.Y,
                (index & 4) == 0 ? box.Min.Z : box.Max.Z);

            // The corners are taken in the box's own frame, so a rotated box is transformed first
            // and then enclosed. This can make the world extent larger than the box itself.
            XYZ world = box.Transform.OfPoint(corner);

            min = Utils.Min(world, min);
            max = Utils.Max(world, max);
        }

        return (min, max);
    }

    // Whether the element's bounding box intersects the world box.
    private static bool IntersectsBox(BoundingBoxXYZ elementBox, (XYZ Min, XYZ Max) worldBox) =>
    elementBox.Max.X >= worldBox.Min.X && elementBox.Min.X <= worldBox.Max.X &&
    elementBox.Max.Y >= worldBox.Min.Y && elementBox.Min.Y <= worldBox.Max.Y &&
    elementBox.Max.Z >= worldBox.Min.Z && elementBox.Min.Z <= worldBox.Max.Z;

    // The world elevation range a plan view shows: from the lower of its bottom clip and
    // view depth planes up to its cut plane. Null when the view is not a plan, has no range,
    // or none of those planes resolves to a level.
    internal static (double Floor, double Ceiling)? GetPlanViewRangeWorldExtents(Document document, View view)
    {
        if (view is not ViewPlan viewPlan)
        {
            return null;
        }

        PlanViewRange range = viewPlan.GetViewRange();

        if (range == null)
        {
            return null;
        }

        var ceiling = PlaneElevationOrDefault(document, range, PlanViewPlane.CutPlane, double.MaxValue);
        // The floor is the lower of the bottom clip and view depth planes. An unresolved plane
        // falls back to double.MinValue, so the other plane decides unless both are unresolved.
        var floor = double.Min(
            PlaneElevationOrDefault(document, range, PlanViewPlane.BottomClipPlane, double.MinValue),
            PlaneElevationOrDefault(document, range, PlanViewPlane.ViewDepthPlane, double.MinValue));

        // The range is discarded only when no plane resolved. With just a cut plane the floor
        // stays open, and with just a lower plane the ceiling stays open.
        if (ceiling == double.MaxValue && floor == double.MinValue)
        {
            return null;
        }

        return (floor, ceiling);
    }

    private static double PlaneElevationOrDefault(Document document, PlanViewRange range, PlanViewPlane plane, double fallback)
    {
        ElementId levelId = range.GetLevelId(plane);

        // The plane elevation is the level elevation plus the plane's offset. For example, a level
        // at 10 ft with a −4 ft offset gives 6 ft.
        return document.GetElement(levelId) is not Level level ? fallback : level.ProjectElevation + range.GetOffset(plane);
    }

    // Whether the element's bounding box reaches into the elevation range.
    private static bool IntersectsElevationRange(BoundingBoxXYZ elementBox, (double Floor, double Ceiling) range) =>
    elementBox.Max.Z >= range.Floor && elementBox.Min.Z <= range.Ceiling;

    private static IList<ILinkInstance> GetScenarioLinks(Document document)
    {
        try
        {
            IList<ILinkInstance> links = s_linkProvider.GetLinks(new DocumentAdapter(document), true);

            return [.. links];
        }
        catch (Exception exception)
        {
            JournalWriter.WriteError(
                $"Collecting the scenario links for the daylight potential mesh failed: {exception.Message}");

            return [];
        }
    }

    // Walls whose location curve is not a Line, taken from a wall-class collection.
    private static IList<ElementId> GetCurvedWallElementIds(Document document)
    {
        try
        {
            List<ElementId> curvedWalls = [];

            FilteredElementCollector collector =
                new FilteredElementCollector(document)
                .OfClass(typeof(Wall))
                .WhereElementIsNotElementType();

            foreach (Autodesk.Revit.DB.Element wall in collector)
            {
                // Any location curve other than a Line counts as curved, including arcs, ellipses
                // and splines. Walls without a location curve are skipped.
                if (wall?.Location is LocationCurve locationCurve && locationCurve.Curve is not null and not Line)
                {
                    curvedWalls.Add(wall.Id);
                }
            }

            return curvedWalls;
        }
        catch (Exception exception)
        {
            JournalWriter.WriteError($"Collecting the curved walls for the daylight potential mesh failed: {exception.Message}");

            return [];
        }
    }

    // The always-included categories the envelope cannot cover, collected from a single
    // category filter over the document's element instances (not element types).
    private static IList<ElementId> GetAlwaysIncludedElementIds(Document document)
    {
        // Envelope-capable categories are left out here. Walls therefore enter only through the
        // envelope or the curved-wall pass, and a straight wall outside the envelope is not
        // collected.
        List<BuiltInCategory> geometryOnlyCategories =
            [.. GetAlwaysIncludedCategories()
        .Where(category => !s_envelopeCapableCategories.Contains(category))];

        IList<BuiltInCategory> categories = geometryOnlyCategories;

        if (categories.Count == 0)
        {
            return [];
        }

        try
        {
            List<BuiltInCategory> filterCategories = [.. categories];
            ElementMulticategoryFilter categoryFilter = new ElementMulticategoryFilter(filterCategories);

            ICollection<ElementId> elementIds =
                new FilteredElementCollector(document)
                .WhereElementIsNotElementType()
                .WherePasses(categoryFilter)
                .ToElementIds();

            return [.. elementIds];
        }
        catch (Exception exception)
        {
            JournalWriter.WriteError($"Collecting the always included daylight potential categories failed: {exception.Message}");

            return [];
        }
    }

    private static void AddGroup(
        Document hostDocument,
        LinkElementId linkElementId,
        HashSet<(ElementId Link, ElementId Element)> seen,
        Dictionary<Document, HashSet<ElementId>> primaryDesignOptions,
        List<ElementMeshGroup> groups,
        CollectStats stats,
        bool visibleInOpenView = true)
    {
        if (linkElementId == null)
        {
            return;
        }

        Document elementDocument = hostDocument;
        Transform linkTransform = null;
        ElementId elementId;
        ElementId linkInstanceId = linkElementId.LinkInstanceId;

        if (IsValid(linkInstanceId))
        {
            // A link instance id that no longer resolves to a RevitLinkInstance is counted as
            // unresolved and skipped.
            if (hostDocument.GetElement(linkInstanceId) is not RevitLinkInstance linkInstance)
            {
                stats.UnresolvedLinks++;
                return;
            }

            elementDocument = linkInstance.GetLinkDocument();

            if (elementDocument == null || !elementDocument.IsValidObject)
            {
                stats.UnresolvedLinks++;
                return;
            }

            linkTransform = linkInstance.GetTransform();
            elementId = linkElementId.LinkedElementId;
        }
        else
        {
            // A null link instance id is normalised to InvalidElementId so that the duplicate key
            // for host elements is always the same.
            linkInstanceId = ElementId.InvalidElementId;
            elementId = linkElementId.HostElementId;
        }

        if (!IsValid(elementId))
        {
            stats.MissingElements++;
            return;
        }

        AddResolvedGroup(
            elementDocument,
            elementId,
            linkInstanceId,
            linkTransform,
            seen,
            primaryDesignOptions,
            groups,
            stats,
            visibleInOpenView);
    }

    private static void AddResolvedGroup(
        Document elementDocument,
        ElementId elementId,
        ElementId linkInstanceId,
        Transform linkTransform,
        HashSet<(ElementId Link, ElementId Element)> seen,
        Dictionary<Document, HashSet<ElementId>> primaryDesignOptions,
        List<ElementMeshGroup> groups,
        CollectStats stats,
        bool visibleInOpenView = true)
    {
        // The key pairs the link instance id with the element id, with InvalidElementId for host
        // elements, so equal element ids in the host and in different links never collide. The
        // first pass to reach an element wins, so its visibility flag comes from the envelope pass
        // before the category and curved-wall passes. Later hits only raise Duplicates.
        if (!seen.Add((linkInstanceId, elementId)))
        {
            stats.Duplicates++;
            return;
        }

        Autodesk.Revit.DB.Element element = elementDocument.GetElement(elementId);

        if (element == null || !element.IsValidObject)
        {
            stats.MissingElements++;
            return;
        }

        DesignOption elementOption = element.DesignOption;

        if (elementOption != null &&
            !GetPrimaryDesignOptionIds(elementDocument, primaryDesignOptions).Contains(elementOption.Id))
        {
            stats.SecondaryDesignOptions++;
            return;
        }

        List<Mesh> meshes;

        try
        {
            meshes = RevitGeometryAccessor.GetNativeMeshesForElement(element);
        }
        catch (Exception exception)
        {
            JournalWriter.WriteError($"Skipping element {elementId} in the daylight potential mesh: {exception.Message}");
            return;
        }

        if (meshes == null || meshes.Count == 0)
        {
            stats.WithoutGeometry++;
            return;
        }

        // Filtered before the world conversion: the area is invariant under the rigid link
        // transform.
        meshes = meshes
        .Where(mesh => mesh != null)
        .Where(mesh => BoundingBoxFootprintArea(mesh) >= s_minimumFaceAreaInSquareFeet)
        .ToList();

        if (meshes.Count == 0)
        {
            stats.WithoutGeometry++;
            return;
        }

        // For doors and windows in a straight wall, keep only the meshes facing outward,
        // in link-local coordinates.
        if (IsDoorOrWindowInStraightWall(element, out XYZ outward))
        {
            // This runs before the link transform, so the meshes and the wall orientation are in
            // the same link-local frame.
            meshes = FilterOutwardFacingMeshes(meshes, outward);
        }

        if (linkTransform != null)
        {
            // The link transform moves meshes from a link into host coordinates. Host elements
            // have a null transform and are left unchanged.
            meshes = [.. meshes.Select(m => m.get_Transformed(linkTransform))];
        }

        groups.Add(new ElementMeshGroup
        {
            Id = elementId,
            Meshes = meshes,
            GeneratesPoints = IsPointGeneratingCategory(element),
            IsDoorOrWindow = IsDoorOrWindowCategory(element),
            VisibleInOpenView = visibleInOpenView,
        });
    }

    private static bool IsDoorOrWindowCategory(Autodesk.Revit.DB.Element element)
    {
        if (element.Category?.Id == null)
        {
            return false;
        }

        // Only built-in categories can match here. The raw id of any other category matches
        // neither doors nor windows.
        var categoryId = (BuiltInCategory)element.Category.Id.Value;
        return categoryId == BuiltInCategory.OST_Windows
            || categoryId == BuiltInCategory.OST_Doors;
    }

    // A door or window hosted by a wall whose location curve is a Line; the outward direction
    // is the wall orientation in the element's own document frame.
    private static bool IsDoorOrWindowInStraightWall(Autodesk.Revit.DB.Element element, out XYZ outward)
    {
        outward = null;

        if (!IsDoorOrWindowCategory(element))
        {
            return false;
        }

        if (element is not FamilyInstance { Host: Wall wall })
        {
            return false;
        }

        if (wall.Location is not LocationCurve { Curve: Line })
        {
            return false;
        }

        // A wall whose orientation cannot be read falls through to the unfiltered path.
        try
        {
            // The wall orientation is used as the outward direction. Meshes facing against it are
            // removed.
            XYZ orientation = wall.Orientation;

            if (orientation == null || orientation.IsZeroLength())
            {
                return false;
            }

            outward = orientation;
            return true;
        }
        catch
        {
            outward = null;
            return false;
        }
    }

    private static List<Mesh> FilterOutwardFacingMeshes(List<Mesh> meshes, XYZ outward)
    {
        List<Mesh> kept = new List<Mesh>(meshes.Count);

        foreach (Mesh mesh in meshes)
        {
            if (mesh == null)
            {
                continue;
            }

            XYZ normal = AverageNormal(mesh);

            // A mesh without a readable normal is kept rather than silently dropped.
            if (normal == null || !(normal.DotProduct(outward) < 0.0))
            {
                kept.Add(mesh);
            }
        }

        // When every mesh faces inward, the full list is returned rather than an empty one, so a
        // door or window never loses all of its geometry to this filter.
        return kept.Count > 0 ? kept : meshes;
    }

    private static XYZ AverageNormal(Mesh mesh)
    {
        IList<XYZ> normals = mesh.GetNormals();

        if (normals == null || normals.Count == 0)
        {
            return null;
        }

        XYZ sum = XYZ.Zero;

        foreach (XYZ normal in normals)
        {
            sum += normal;
        }

        // Normals that cancel out, for example two opposite faces, give no direction, and the mesh
        // is then kept.
        return sum.IsZeroLength() ? null : sum.Normalize();
    }

    // The area of the largest side of the mesh's axis-aligned bounding box, in square feet.
    private static double BoundingBoxFootprintArea(Mesh mesh)
    {
        IList<XYZ> vertices = mesh.Vertices;

        if (vertices == null || vertices.Count == 0)
        {
            // A mesh with no vertices scores zero and always falls below the threshold.
            return 0.0;
        }

        XYZ min = null;
        XYZ max = null;

        foreach (XYZ vertex in vertices)
        {
            min = Utils.Min(vertex, min);
            max = Utils.Max(vertex, max);
        }

        // The product of the two largest extents is the largest side footprint of the box.
        double[] extents = [max.X - min.X, max.Y - min.Y, max.Z - min.Z];
        Array.Sort(extents);

        // The two largest extents give the largest face of the box. For example, extents 0.01, 0.5
        // and 1.0 ft sort to [0.01, 0.5, 1.0] and give 0.5 ft², well above the 0.002 m² (about
        // 0.0215 ft²) threshold. A thin but wide panel therefore passes, and only meshes small in
        // at least two directions are dropped.
        return extents[1] * extents[2];
    }

    // Whether an element belongs to a point-generating category.
    private static bool IsPointGeneratingCategory(Autodesk.Revit.DB.Element element)
    {
        Category category = element.Category;

        if (category?.Id == null)
        {
            return false;
        }

        // Elements without a category never generate points.
        return s_pointGeneratingCategories.Contains((BuiltInCategory)category.Id.Value);
    }

    // The primary design options of a document, memoized per document in the cache.
    private static HashSet<ElementId> GetPrimaryDesignOptionIds(
        Document document,
        Dictionary<Document, HashSet<ElementId>> cache)
    {
        if (cache.TryGetValue(document, out HashSet<ElementId> cached))
        {
            return cached;
        }

        HashSet<ElementId> ids = [];

        foreach (DesignOption option in
            new FilteredElementCollector(document).OfClass(typeof(DesignOption)).Cast<DesignOption>())
        {
            if (option.IsPrimary)
            {
                ids.Add(option.Id);
            }
        }

        // The ids are computed once per document and reused for the whole collection run.
        cache[document] = ids;
        return ids;
    }

    private static bool IsValid(ElementId id) => id != null && id != ElementId.InvalidElementId;
}
