/*
 * Wraps a Revit analytical panel for the node library. A wrapper is built either around an
 * existing panel or by creating a panel from a curve loop, and both ways record the panel with its
 * id and unique id. Design-script surfaces become Revit contours and openings through ToCurveLoop,
 * and Surface and Openings read them back. Methods that write open a transaction through the
 * transaction manager and mark the task done afterwards. Adjustment data and derived parameters
 * are taken from the linked physical element's thickness, category and material.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt;
using DynamoRevitExtensionsTeltaLia.RvtExt;
using DynamoServices;
using RevitServices.Transactions;
using AnalyticalAutomation.Utilities;
using Revit.GeometryConversion;
using ProtoGeometry = Autodesk.DesignScript.Geometry;
using RevitElement = Revit.Elements.Element;

namespace AnalyticalAutomation.AnalyticalElements
{
    /// <summary>
    /// An element that carries the analytical geometry of a planar surface (slab or wall), with
    /// its openings. Derives from <see cref="AnalyticalElement"/>.
    /// </summary>
    [RegisterForTrace]
    public class AnalyticalPanel : AnalyticalElement
    {
        /// <summary>
        /// The Revit panel behind the wrapper; it is set only through InternalSetAnalyticalPanel,
        /// which also sets the element id and unique id from it.
        /// </summary>
        internal Autodesk.Revit.DB.Structure.AnalyticalPanel InternalAnalyticalPanel { get; private set; }

        public override Autodesk.Revit.DB.Element InternalElement
        {
            get { return InternalAnalyticalPanel; }
        }

        /// <summary>
        /// Wraps a panel that already exists without changing the document; ConvertFromRVTElement
        /// reaches it.
        /// </summary>
        private AnalyticalPanel(Autodesk.Revit.DB.Structure.AnalyticalPanel analyticalPanel)
        {
            SafeInit(() => InternalSetAnalyticalPanel(analyticalPanel));
        }

        /// <summary>
        /// Creates a new panel in the document; BySurfaces opens the transaction before calling it.
        /// </summary>
        private AnalyticalPanel(CurveLoop outline)
        {
            SafeInit(() => InternalSetAnalyticalPanel(Autodesk.Revit.DB.Structure.AnalyticalPanel.Create(RevitShared.Document, outline)));
        }

        private void InternalSetAnalyticalPanel(Autodesk.Revit.DB.Structure.AnalyticalPanel analyticalPanel)
        {
            this.InternalAnalyticalPanel = analyticalPanel;
            this.InternalElementId = analyticalPanel.Id;
            this.InternalUniqueId = analyticalPanel.UniqueId;
        }

        /// <summary>The panel's outer contour as a surface.</summary>
        public ProtoGeometry.Surface Surface
        {
            get
            {
                // A null or deleted panel gives null instead of throwing, which
                // DetermineMatchingElementType relies on to return None.
                if (InternalAnalyticalPanel == null || !InternalAnalyticalPanel.IsValidObject) return null;
                return InternalAnalyticalPanel.GetOuterContour().SuppsDynRvt().GetSurface();
            }
        }

        /// <summary>The panel's openings.</summary>
        public AnalyticalOpening[] Openings
        {
            get
            {
                // Ids whose element is missing or is not an analytical opening are dropped, and
                // each read builds new wrappers.
                return InternalAnalyticalPanel.GetAnalyticalOpeningsIds()
                    .Select(id => RevitShared.Document.GetElement(id) as Autodesk.Revit.DB.Structure.AnalyticalOpening)
                    .Where(o => o != null).Select(o => new AnalyticalOpening(o)).ToArray();
            }
        }

        /// <summary>Replaces the panel's outer contour by the surface's outer perimeter.</summary>
        public void SetSurface(ProtoGeometry.Surface surface)
        {
            // A null surface leaves the contour as it was and opens no transaction.
            if (surface == null) return;
            TransactionManager.Instance.EnsureInTransaction(RevitShared.Document);
            InternalAnalyticalPanel.SetOuterContour(ToCurveLoop(surface.PerimeterCurves()));
            TransactionManager.Instance.TransactionTaskDone();
        }

        /// <summary>Creates a panel on the surface's outer perimeter, with the physical element's openings that meet it.</summary>
        public static List<AnalyticalElement> BySurfaces(RevitElement element, ProtoGeometry.Surface surface)
        {
            if (surface == null) throw new ArgumentNullException(nameof(surface));
            TransactionManager.Instance.EnsureInTransaction(RevitShared.Document);
            // HandleOpenings calls EnsureInTransaction and TransactionTaskDone itself while this
            // transaction is open; with update false it deletes nothing. Only projected openings
            // that intersect the input surface are passed on.
            var panel = new AnalyticalPanel(ToCurveLoop(surface.PerimeterCurves()));
            HandleOpenings(false, panel, GetOpenings(element, surface).Where(o => o.DoesIntersect(surface)).ToList());
            TransactionManager.Instance.TransactionTaskDone();
            return new List<AnalyticalElement> { panel };
        }

        /// <summary>The openings cut in the physical element, as surfaces projected onto the given surface's plane.</summary>
        public static List<ProtoGeometry.Surface> GetOpenings(RevitElement element, ProtoGeometry.Surface surface)
        {
            var result = new List<ProtoGeometry.Surface>();
            if (element?.InternalElement == null || surface == null) return result;
            // The plane through the surface's mid-parameter point with the normal there; each
            // opening's curves are pulled onto it so the openings lie in the panel's plane.
            var plane = ProtoGeometry.Plane.ByOriginNormal(surface.PointAtParameter(0.5, 0.5), surface.NormalAtParameter(0.5, 0.5));
            // An opening belongs to the element when its host's id value equals the element's;
            // openings with no host are skipped.
            var openings = new FilteredElementCollector(RevitShared.Document).OfClass(typeof(Opening)).Cast<Opening>()
                .Where(o => o.Host != null && o.Host.Id.Value == element.InternalElement.Id.Value);
            foreach (var opening in openings)
            {
                var curves = opening.BoundaryCurves.Cast<Autodesk.Revit.DB.Curve>().Select(c => c.ToProtoType().PullOntoPlane(plane)).ToList();
                // The projected curves of one opening are joined into a single polycurve and
                // patched into a surface; an opening with no boundary curves adds nothing.
                if (curves.Count > 0) result.Add(ProtoGeometry.Surface.ByPatch(ProtoGeometry.PolyCurve.ByJoinedCurves(curves)));
            }
            return result;
        }

        /// <summary>Gives the panel one analytical opening per surface; when updating, its former openings are deleted first.</summary>
        public static void HandleOpenings(bool update, AnalyticalPanel panel, List<ProtoGeometry.Surface> openings)
        {
            var document = RevitShared.Document;
            TransactionManager.Instance.EnsureInTransaction(document);
            // With update true, every former opening is deleted before the new ones are added, so
            // the panel ends with one opening per given surface.
            if (update)
                foreach (var id in panel.InternalAnalyticalPanel.GetAnalyticalOpeningsIds().ToList())
                    document.Delete(id);
            // A null list counts as empty, so an update with null only clears the panel's
            // openings.
            foreach (var opening in openings ?? new List<ProtoGeometry.Surface>())
                Autodesk.Revit.DB.Structure.AnalyticalOpening.Create(document, ToCurveLoop(opening.PerimeterCurves()), panel.InternalAnalyticalPanel.Id);
            TransactionManager.Instance.TransactionTaskDone();
        }

        /// <summary>
        /// A vertical panel matches a wall, any other a floor; the type is the document's first
        /// type of that kind (null when it has none).
        /// </summary>
        internal AnalyticalPanelMatchingTypeEnum DetermineMatchingElementType(out HostObjAttributes matchingType)
        {
            matchingType = null;
            var surface = Surface;
            if (surface == null) return AnalyticalPanelMatchingTypeEnum.None;
            // A Z component of the mid-parameter normal below 1e-6 in size means vertical. For
            // example, normal (0,1,0) gives Wall, while (0,0,1) or a sloped (0.6,0,0.8) gives
            // Floor.
            var isWall = Math.Abs(surface.NormalAtParameter(0.5, 0.5).Z) < 1e-6;
            matchingType = new FilteredElementCollector(RevitShared.Document).OfClass(isWall ? typeof(WallType) : typeof(FloorType))
                .Cast<HostObjAttributes>().FirstOrDefault();
            return isWall ? AnalyticalPanelMatchingTypeEnum.Wall : AnalyticalPanelMatchingTypeEnum.Floor;
        }

        /// <inheritdoc />
        public override void CalculateAdjustmentData()
        {
            // Without a linked physical element nothing is computed, and SurroundingTolerance and
            // NearbyPhysicalElements keep their values.
            var host = this.GetAssociatedElementIfExists();
            if (host == null) return;
            // Only the first item of the thickness result is used; it also feeds the surrounding
            // tolerance.
            var thickness = AdjustmentUtilities.ComputeThickness(host.InternalElement).Item1;
            SurroundingTolerance = AdjustmentUtilities.GetSurroundingTolerance(host.InternalElement, thickness);
            var elementsMai = AdjustmentUtilities.GetElementsBoundingBoxMap(new List<BuiltInCategory>
            {
                BuiltInCategory.OST_StructuralFraming,
                BuiltInCategory.OST_StructuralColumns,
                BuiltInCategory.OST_Walls,
                BuiltInCategory.OST_Floors,
            });
            // The ids that FindJoinedElements returns for the host, among framing, columns, walls
            // and floors inflated on all sides, are added to NearbyPhysicalElements; nothing is
            // removed from it here.
            foreach (ElementId id in AdjustmentUtilities.FindJoinedElements(host.InternalElement, elementsMai, new InflateOptions(InflateType.AllSides)))
                NearbyPhysicalElements.Add(id);
        }

        protected override void DeriveGeometricalParameters(RevitElement element, Dictionary<long, ElementGeometricalData> geomDataDict)
        {
            if (element == null) return;
            var thickness = AdjustmentUtilities.ComputeThickness(element.InternalElement).Item1;
            // A thickness of zero or less leaves the panel's thickness unchanged; geomDataDict is
            // not read.
            if (thickness > 0) InternalAnalyticalPanel.Thickness = thickness;
        }

        protected override void DeriveNonGeometricalParameters(RevitElement element)
        {
            if (element == null) return;
            // Walls get the wall role, floors and structural foundations the floor role, and every
            // other category the non-structural role; the material is copied whatever the
            // category.
            switch (element.InternalElement.Category.BuiltInCategory)
            {
                case BuiltInCategory.OST_Walls:
                    InternalAnalyticalPanel.StructuralRole = AnalyticalStructuralRole.StructuralRoleWall;
                    break;
                case BuiltInCategory.OST_Floors:
                case BuiltInCategory.OST_StructuralFoundation:
                    InternalAnalyticalPanel.StructuralRole = AnalyticalStructuralRole.StructuralRoleFloor;
                    break;
                default:
                    InternalAnalyticalPanel.StructuralRole = AnalyticalStructuralRole.StructuralRoleNonStructural;
                    break;
            }
            InternalAnalyticalPanel.MaterialId = element.InternalElement.GetMaterialId();
        }

        internal static AnalyticalPanel ConvertFromRVTElement(Autodesk.Revit.DB.Structure.AnalyticalPanel element)
        {
            return new AnalyticalPanel(element);
        }

        private static CurveLoop ToCurveLoop(IEnumerable<ProtoGeometry.Curve> curves)
        {
            var loop = new CurveLoop();
            // Curves are appended in the order given, and CurveLoop.Append needs each curve to
            // start where the previous one ended.
            foreach (var curve in curves) loop.Append(curve.ToRevitType());
            return loop;
        }

        public override string ToString()
        {
            // A deleted or missing panel is shown by the type name alone.
            if (InternalAnalyticalPanel != null && InternalAnalyticalPanel.IsValidObject)
                return $"AnalyticalPanel(Role = {InternalAnalyticalPanel.StructuralRole}, Id = {Id})";
            return GetType().Name;
        }
    }
}
