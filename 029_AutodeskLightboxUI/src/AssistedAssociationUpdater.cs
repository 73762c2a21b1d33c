/*
 * Pairs newly added physical structural elements with the analytical element they lie on.
 * InitializeAssistedAssociation must run at startup: it registers one optional updater per
 * category in s_physicalCategories, and each is triggered only by additions of that category. On
 * each trigger, Execute gathers the document's analytical elements once. It then compares each
 * added physical element's location with theirs through SameLocation. Only when exactly one
 * analytical element coincides does it ask the association client callback to associate the two.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.LightboxDB;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace Autodesk.LightboxUI
{
    /// <summary>
    /// Assisted association: when a physical structural element is added on the same line (or
    /// point) as an analytical element of the document, the two are associated through the
    /// association client, as if the user had associated them.
    /// </summary>
    internal class AssistedAssociationUpdater : IUpdater
    {
        /// <summary>
        /// Passed to every XYZ.IsAlmostEqualTo call in SameLocation, so points within this
        /// tolerance count as the same point.
        /// </summary>
        private const double Tolerance = 1.0e-6;

        /// <summary>
        /// Each entry supplies both the category for the trigger filter and a fixed updater GUID.
        /// Because the GUID is fixed, the IsUpdaterRegistered check finds the same id on a second
        /// initialization.
        /// </summary>
        private static readonly (BuiltInCategory Category, Guid Id)[] s_physicalCategories =
        {
            (BuiltInCategory.OST_StructuralFraming, new Guid("2B8F3E71-5C44-4E3A-9E0D-6A1F7B2C9D10")),
            (BuiltInCategory.OST_StructuralColumns, new Guid("2B8F3E71-5C44-4E3A-9E0D-6A1F7B2C9D11"))
        };

        private readonly UpdaterId _id;
        private readonly string _name;

        private AssistedAssociationUpdater(AddInId addInId, Guid id, BuiltInCategory category)
        {
            _id = new UpdaterId(addInId, id);
            // The enum name goes into the name, e.g. "Assisted association updater
            // (OST_StructuralFraming)", so the two updaters can be told apart.
            _name = "Assisted association updater (" + category + ")";
        }

        /// <summary>Registers one updater per physical structural category, triggered by additions; their ids go to <paramref name="updaterIds"/>.</summary>
        public static void InitializeAssistedAssociation(UIControlledApplication application, ref List<UpdaterId> updaterIds)
        {
            // A null list is replaced so that the caller still gets the new ids back through the
            // ref parameter.
            updaterIds ??= new List<UpdaterId>();
            AddInId addInId = application?.ActiveAddInId ?? new AddInId(new Guid("F8DDCB9B-9260-4B21-9F09-EA4622763B83"));
            foreach (var (category, id) in s_physicalCategories)
            {
                var updater = new AssistedAssociationUpdater(addInId, id, category);
                // An updater that is already registered is skipped: it gets no second trigger, and
                // its id is not added to the list again.
                if (UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
                    continue;
                UpdaterRegistry.RegisterUpdater(updater, true);
                // Only element additions in this category fire Execute; changes and deletions do
                // not.
                UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), new ElementCategoryFilter(category), Element.GetChangeTypeElementAddition());
                updaterIds.Add(updater.GetUpdaterId());
            }
        }

        public void Execute(UpdaterData data)
        {
            Document doc = data.GetDocument();
            // Scans every non-type element of the document on each trigger, then keeps the ones
            // the association manager reports as analytical.
            var analytical = new FilteredElementCollector(doc).WhereElementIsNotElementType().ToElements()
                .Where(e => AnalyticalToPhysicalAssociationManager.IsAnalyticalElement(doc, e.Id)).ToList();
            foreach (ElementId addedId in data.GetAddedElementIds())
            {
                Element added = doc.GetElement(addedId);
                // Added ids that no longer resolve to an element, and added elements that are not
                // physical, are passed over.
                if (added == null || !AnalyticalToPhysicalAssociationManager.IsPhysicalElement(doc, addedId))
                    continue;
                var coinciding = analytical.Where(a => SameLocation(a.Location, added.Location)).Select(a => a.Id).ToList();
                // Zero matches, or two or more, leave the element unassociated. For example, two
                // analytical members drawn on the same line give a count of 2.
                if (coinciding.Count == 1)
                {
                    Autodesk.LightboxDB.LightboxClientManager.GetInstance().LBClientCallback.AddAssociationBetweenLocalElements(
                        doc, new HashSet<ElementId> { addedId }, new HashSet<ElementId>(coinciding));
                }
            }
        }

        /// <summary>The same point, or the same line in either direction.</summary>
        private static bool SameLocation(Location a, Location b)
        {
            if (a is LocationPoint pa && b is LocationPoint pb)
                return pa.Point.IsAlmostEqualTo(pb.Point, Tolerance);
            if (a is LocationCurve ca && b is LocationCurve cb)
            {
                XYZ a0 = ca.Curve.GetEndPoint(0), a1 = ca.Curve.GetEndPoint(1), b0 = cb.Curve.GetEndPoint(0), b1 = cb.Curve.GetEndPoint(1);
                // && binds tighter than ||, so this reads (a0≈b0 and a1≈b1) or (a0≈b1 and a1≈b0).
                // A line from (0,0,0) to (10,0,0) therefore matches one from (10,0,0) to (0,0,0).
                // Only the end points are compared.
                return a0.IsAlmostEqualTo(b0, Tolerance) && a1.IsAlmostEqualTo(b1, Tolerance) || a0.IsAlmostEqualTo(b1, Tolerance) && a1.IsAlmostEqualTo(b0, Tolerance);
            }
            // A point paired with a curve, any other location type, or a null location never
            // matches.
            return false;
        }

        public UpdaterId GetUpdaterId() => _id;

        public string GetUpdaterName() => _name;

        public string GetAdditionalInformation() => "Associates a new physical structural element with the analytical element it lies on";

        public ChangePriority GetChangePriority() => ChangePriority.Structure;
    }
}
