using Autodesk.DesignScript.Runtime;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AnalyticalAutomation.Properties;
using Autodesk.DesignScript.Geometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using RevitServices.Persistence;
using RevitServices.Transactions;
using AnalyticalAutomation.Utilities;
using Revit.Elements;
using Element = Revit.Elements.Element;
using Curve = Autodesk.DesignScript.Geometry.Curve;
using Surface = Autodesk.DesignScript.Geometry.Surface;

namespace AnalyticalAutomation.AnalyticalElements
{
    // The namespace AnalyticalAutomation.Geometry would hide the geometry type.
    using Geometry = Autodesk.DesignScript.Geometry.Geometry;

    /// <summary>
    ///     This is the base class for the family of analytical elements.
    ///     It provides common fields and functionalities accross the class family.
    /// </summary>
    public abstract class AnalyticalElement : Element
    {
        /// <summary>
        /// Gets the tolerance which is used to identify the nearby elements
        /// </summary>
        /// <value>
        /// The surrounding tolerance.
        /// </value>
        public double SurroundingTolerance { get; set; }

        /// <summary>
        ///     The nearby physical elements
        /// </summary>
        /// <value>
        /// A HashSet of Ids of nearby elements.
        /// </value>
        public HashSet<ElementId> NearbyPhysicalElements { get; } = new HashSet<ElementId>();

        /// <summary>
        /// Derives adjustment geometrical parameters of an Analytical Element based on the corresponding ElementGeometryData instance.
        /// </summary>
        protected abstract void DeriveGeometricalParameters(Element element, Dictionary<long, ElementGeometricalData> geomDataDict);

        /// <summary>
        /// Derives adjustment non-geometrical parameters of an Analytical Element based on the corresponding ElementGeometryData instance.
        /// </summary>
        protected abstract void DeriveNonGeometricalParameters(Element element);

        /// <summary>
        /// Instances come from the conversion and creation methods of the subclasses.
        /// </summary>
        protected AnalyticalElement() : base() {}

        /// <summary>
        ///     Converts a Revit analytical element to an Analytical Element.
        /// </summary>
        /// <param name="element">Revit Element to convert.</param>
        /// <returns>The Analytical Element.</returns>
        public static AnalyticalElement ConvertFromElement(Element element)
        {
            // Frees API objects released earlier before new wrappers are created.
            RevitShared.Document.Application.PurgeReleasedAPIObjects();

            // Analytical elements can only be handled in a project document, not a family
            // document.
            if (RevitShared.Document.IsFamilyDocument)
                throw new ArgumentException(Resources.R100);

            if (null == element || null == element.InternalElement)
                throw new ArgumentNullException(nameof(element));

            // Only analytical members and panels can be converted; any other element type throws
            // below.
            if (element.InternalElement is Autodesk.Revit.DB.Structure.AnalyticalMember analyticalMember)
                return AnalyticalMember.ConvertFromRVTElement(analyticalMember);

            if (element.InternalElement is Autodesk.Revit.DB.Structure.AnalyticalPanel analyticalPanel)
                return AnalyticalPanel.ConvertFromRVTElement(analyticalPanel);

            throw new ArgumentException(
                string.Format(CultureInfo.InvariantCulture, Resources.R101, nameof(element), element.Id));
        }

        /// <summary>
        ///     Detects whether an Element has an AnalyticalElement Association.
        /// </summary>
        /// <param name="element">Revit Element to check for an AnalyticalMember Association.</param>
        /// <returns>True if an Element has an Association, otherwise false.</returns>
        public static bool HasAssociation(Element element)
        {
            if (null == element || null == element.InternalElement)
                return false;

            // No association manager counts as no association.
            var assocManager = AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(RevitShared.Document);
            return null != assocManager && assocManager.HasAssociation(element.InternalElement.Id);
        }

        /// <summary>
        ///     Associates an Element to an Analytical Element.
        /// </summary>
        /// <param name="element">Revit Element to associate.</param>
        /// <param name="editExistingAssociation">Optional value to edit Element with existing Association. Defaults to false.</param>
        /// <returns>The Element's associated Analytical Element.</returns>
        public AnalyticalElement AssociateElement(Element element, bool editExistingAssociation = false)
        {
            if (RevitShared.Document.IsFamilyDocument)
                throw new ArgumentException(Resources.R102);

            // Checking the physical element may already remove its existing link inside its own
            // transaction step, before the analytical element is checked.
            var canAssociateElement = VerifyPhysicalElementForAssociation(element, editExistingAssociation);
            if (!canAssociateElement) return this;
            var canAssociateAnalyitcalElement = VerifyAnalyticalElementForAssociation(this, editExistingAssociation);
            if (!canAssociateElement) return this;

            if (canAssociateElement && canAssociateAnalyitcalElement)
            {
                // The link is added inside the open transaction managed by TransactionManager.
                TransactionManager.Instance.EnsureInTransaction(RevitShared.Document);

                AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(RevitShared.Document)
                    .AddAssociation(InternalElementId, element.InternalElement.Id);
            }

            return this;
        }

        /// <summary>
        ///     Associates an Element to a list of Analytical Elements.
        /// </summary>
        /// <param name="element">Revit Element to associate.</param>
        /// <param name="analyticalElements">Analytical Elements to associate.</param>
        /// <param name="editExistingAssociation">Optional value to edit Element with existing Association. Defaults to false.</param>
        /// <returns>The list of Element's associated Analytical Element.</returns>
        public static List<AnalyticalElement> AssociateElements(Element element, List<AnalyticalElement> analyticalElements,
            bool editExistingAssociation = false)
        {
            if (RevitShared.Document.IsFamilyDocument)
                throw new ArgumentException(Resources.R102);

            // Null input returns null instead of throwing, unlike AssociateElement.
            if (null == element || null == analyticalElements)
                return null;

            // The physical element is checked once; each analytical element is then checked until
            // the first one that fails.
            var canAssociateElement = VerifyPhysicalElementForAssociation(element, editExistingAssociation);
            var canAssociateAnalyitcalElement = true;
            foreach (var analyticalElement in analyticalElements)
            {
                canAssociateAnalyitcalElement = VerifyAnalyticalElementForAssociation(analyticalElement, editExistingAssociation);
                // Stopping at the first failure leaves links already removed from earlier
                // analytical elements removed.
                if (!canAssociateAnalyitcalElement) break;
            }

            if (canAssociateElement && canAssociateAnalyitcalElement)
            {
                // All analytical elements are linked to the single physical element in one call.
                var idSet = new HashSet<ElementId> {element.InternalElement.Id};
                var analyticalElementsIdSet = analyticalElements.Select(x => x.InternalElementId).ToHashSet();

                TransactionManager.Instance.EnsureInTransaction(RevitShared.Document);

                AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(RevitShared.Document)
                    .AddAssociation(analyticalElementsIdSet, idSet);
            }

            return analyticalElements;
        }

        /// <summary>
        /// Creates Analytical Elements based on a collection of Revit Family Instances and collection of corresponding curves and surfaces. Fast iterator.
        /// </summary>
        /// <param name="structuralElements">A collection of Revit Family Instances (Elements).</param>
        /// <param name="geometry">A collection of Geometries to be converted to have the analytical Model as close to Physical element as possible.</param>
        /// <param name="geomData">The corresponding ElementGeometricalData collection (see Adjusting with Relative Position Toolset - Analysis or Adjustment of Elements). Default is null for no adjustment.</param>
        /// <param name="updateParameters">Optional true/false flag to indicate if analytical element parameters should be updated</param>
        /// <param name="editExistingAssociation">Optional value to edit Element with existing Association. Defaults to true.</param>
        /// <returns>A collection of Analytical Elements.</returns>
        public static List<AnalyticalElement> CreateAnalyticalElements(List<Element> structuralElements,
            List<Geometry> geometry, List<ElementGeometricalData> geomData, bool updateParameters = true,
            bool editExistingAssociation = true)
        {
            RevitShared.Document.Application.PurgeReleasedAPIObjects();

            // Elements and geometry are paired by index, so both lists must have the same length.
            if (structuralElements == null || geometry == null || structuralElements.Count != geometry.Count)
                throw new ArgumentException(nameof(structuralElements));

            // Geometrical data is looked up by the key of each physical element; an element with
            // no entry is created without adjustment data.
            var geomDataDict = AdjustmentUtilities.AsDictionary(geomData);

            RevitExtensionsTeltaLia.Extensions.UpdateStatusWindowMessage(Resources.R184);

            var resultAnalyticalModels = new List<AnalyticalElement>();
            var analyticalToPhysicalManager =
                AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(RevitShared.Document);
            // Without an association manager nothing can be linked, so an empty list is returned
            // and no element is processed.
            if (analyticalToPhysicalManager == null)
                return resultAnalyticalModels;

            //iterate all original Structural Elements
            for (var i = 0; i < structuralElements.Count; i++)
            {
                // Checked once per element, so an abort stops between elements; elements already
                // handled keep their changes.
                if (RevitExtensionsTeltaLia.Extensions.IsOperationAborted())
                {
                    throw new OperationCanceledException();
                }

                // A null entry stops the whole run instead of being skipped; elements handled
                // earlier keep their changes.
                if (null == structuralElements[i] || null == geometry[i])
                    throw new ArgumentException(nameof(structuralElements));

                // Marks the physical element whose analytical element is about to be created or
                // updated.
                RevitShared.StartCreateNewElement(structuralElements[i].Id);

                var errorSpecified = false;
                var currentAnalyticalModels = new List<AnalyticalElement>();
                try
                {
                    var associatedAnalyticalElementIds =
                        analyticalToPhysicalManager.GetAssociatedElementIds(structuralElements[i].InternalElement.Id);
                    // No existing link: new analytical elements are created and then linked to the
                    // physical element.
                    if (associatedAnalyticalElementIds.Count == 0)
                    {
                        var currentGeomDataKey =
                            ElementGeometricalData.GetGeometricalDataKey(structuralElements[i].InternalElement);
                        // Only the data entry matching this element is passed on, wrapped in a
                        // one-item list.
                        currentAnalyticalModels = ByGeometries(structuralElements[i], geometry[i],
                            geomDataDict.ContainsKey(currentGeomDataKey)
                                ? new List<ElementGeometricalData> { geomDataDict[currentGeomDataKey] }
                                : null,
                            updateParameters);

                        // An empty or null result skips linking and falls through to the "not
                        // supported" report below.
                        if (currentAnalyticalModels != null && currentAnalyticalModels.Count > 0)
                            AssociateElements(structuralElements[i], currentAnalyticalModels, editExistingAssociation);
                    }
                    //if only one associated element found
                    else if (associatedAnalyticalElementIds.Count == 1)
                    {
                        //get first (only) associated member
                        var analyticalRvtElement =
                            RevitShared.Document.GetElement(associatedAnalyticalElementIds.First());

                        // Leaving with continue skips the empty-result report at the end of the
                        // loop, so a missing or shared analytical element adds nothing to the
                        // result and writes no error.
                        if (analyticalRvtElement == null) continue;
                        //if there are more elements associated to the Analytical
                        //(e.g. another physical elements, ignore such mapping)
                        if (analyticalToPhysicalManager.GetAssociatedElementIds(analyticalRvtElement.Id).Count > 1)
                            continue;

                        // Only reached when the physical element has exactly one link and that
                        // analytical element links back to nothing else, so the shape and
                        // parameter updates below never touch a shared analytical element.
                        var analyticalElement = ConvertFromElement(analyticalRvtElement.ToDSType(true));
                        if (analyticalElement != null)
                        {
                            var hasBeenUpdate = false;
                            if (analyticalElement is AnalyticalMember analyticalMember)
                            {
                                var analyticalCurve = analyticalMember.Curve;
                                if (null != analyticalCurve)
                                {
                                    if (geometry[i] is Curve analyticalBaseCurve)
                                    {
                                        // The flag is set as soon as the geometry kind matches,
                                        // even when the curve is unchanged or the element is
                                        // pinned, so parameters are still re-derived for such
                                        // elements.
                                        hasBeenUpdate = true;
                                        // A pinned analytical element keeps its current curve;
                                        // only a curve that differs is written back.
                                        if (!analyticalCurve.IsAlmostEqualTo(analyticalBaseCurve) &&
                                            !analyticalRvtElement.Pinned)
                                            analyticalMember.SetCurve(analyticalBaseCurve);
                                    }
                                }
                            }
                            else if (analyticalElement is AnalyticalPanel analyticalPanel)
                            {
                                var analyticalSurface = analyticalPanel.Surface;

                                if (analyticalSurface != null)
                                {
                                    if (geometry[i] is Surface newSurface)
                                    {
                                        // As with members, a matching surface kind marks the panel
                                        // as updated whether or not the surface itself is
                                        // replaced.
                                        hasBeenUpdate = true;
                                        // A pinned analytical panel keeps its current surface, but
                                        // its openings below are still rebuilt.
                                        if (!analyticalSurface.IsAlmostEqualTo(newSurface) && !analyticalRvtElement.Pinned)
                                            analyticalPanel.SetSurface(newSurface);

                                        //update openings
                                        var baseOpenings =
                                            AnalyticalPanel.GetOpenings(structuralElements[i], newSurface);

                                        // Only openings that intersect the new surface are passed
                                        // on; an opening lying outside the panel is dropped. With
                                        // no openings the empty list is still passed on.
                                        var intersectingOpenings = new List<Surface>();
                                        if (baseOpenings.Count > 0)
                                            intersectingOpenings = baseOpenings.
                                                Where(x => x.DoesIntersect(newSurface)).ToList();

                                        // Runs even when the surface was not replaced, so openings
                                        // always follow the current physical element.
                                        AnalyticalPanel.HandleOpenings(true, analyticalPanel, intersectingOpenings);
                                    }
                                }
                            }

                            //update params
                            if (updateParameters && hasBeenUpdate)
                            {
                                // Geometric parameters come before non-geometric ones, the same
                                // order used in ByGeometries.
                                analyticalElement.DeriveGeometricalParameters(structuralElements[i], geomDataDict);
                                analyticalElement.DeriveNonGeometricalParameters(structuralElements[i]);
                            }

                            currentAnalyticalModels.Add(analyticalElement);
                        }

                    }
                }
                catch (Exception ex)
                {
                    // The exception message is written once and the flag stops a second, generic
                    // "not supported" message for the same element.
                    errorSpecified = true;
                    RevitShared.WriteError(ex.Message);
                }

                // An element that produced nothing is left out of the result, so the result list
                // may be shorter than the input and its indexes need not line up with it.
                if (currentAnalyticalModels == null || currentAnalyticalModels.Count == 0)
                {
                    if (!errorSpecified)
                        RevitShared.WriteError("Element not supported.");
                    continue;
                }

                if (currentAnalyticalModels != null && currentAnalyticalModels.Count > 0)
                {
                    resultAnalyticalModels.AddRange(currentAnalyticalModels);
                }

            }

            RevitShared.Document.Application.PurgeReleasedAPIObjects();

            return resultAnalyticalModels;
        }

        /// <summary>
        ///     Creates Analytical Element based on a Revit Family Instance and belonging curve or surface.
        /// </summary>
        /// <param name="element">A Revit Family Instance structuralElement.</param>
        /// <param name="geometry">The Geometry to be converted to have an analytical model as close to Physical element as possible.</param>
        /// <param name="geomData">The corresponding ElementGeometricalData</param>
        /// <param name="updateParameters">Optional flag to indicate if analytical element parameters should be updated</param>
        /// <returns>A collection of Analytical Element.</returns>
        public static List<AnalyticalElement> ByGeometries(Element element, Geometry geometry,
            List<ElementGeometricalData> geomData, bool updateParameters = true)
        {
            if (element == null)
                throw new ArgumentNullException(nameof(element));

            RevitShared.StartCreateNewElement(element.Id);

            var geomDataDict = AdjustmentUtilities.AsDictionary(geomData);

            // Only curves and surfaces are accepted; any other geometry, or null, throws.
            var curve = geometry as Curve;
            var surface = geometry as Surface;
            if (curve == null && surface == null)
                throw new ArgumentNullException(nameof(geometry));

            if (RevitShared.Document.IsFamilyDocument)
                throw new ArgumentException(Resources.R102);

            var analyticalElements = new List<AnalyticalElement>();
            // A curve gives analytical members and a surface gives analytical panels; the physical
            // element is only used for panels.
            if (curve != null)
                analyticalElements = AnalyticalMember.ByCurves(curve);
            else if (surface != null)
                analyticalElements = AnalyticalPanel.BySurfaces(element, surface);

            // Null entries in the created list are skipped when deriving parameters.
            if (updateParameters && analyticalElements != null)
            {
                foreach (var analyticalElement in analyticalElements)
                {
                    if (null != analyticalElement)
                    {
                        analyticalElement.DeriveGeometricalParameters(element, geomDataDict);
                        analyticalElement.DeriveNonGeometricalParameters(element);
                    }
                }
            }

            // Frees API objects released while creating and updating the elements.
            RevitShared.Document.Application.PurgeReleasedAPIObjects();

            return analyticalElements;
        }

        /// <summary>
        /// Gets AnalyticalElement of an element if present.
        /// </summary>
        /// <param name="element">Revit family instance element.</param>
        /// <returns>Traced analytical element.</returns>
        [IsVisibleInDynamoLibrary(false)]
        public static Autodesk.Revit.DB.Structure.AnalyticalElement GetTracedAnalyticalElementIfExists(Element element)
        {

            if (null == element || null == element.InternalElement)
                return null;

            var assocManager = AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(RevitShared.Document);
            // Returns null when no association manager exists or the element has no link; the cast
            // also returns null when the linked element is not an analytical element.
            if (null == assocManager || !assocManager.HasAssociation(element.InternalElement.Id))
                return null;
            // Only one associated id is read here, even if the element is linked to more.
            return (RevitShared.Document.GetElement(assocManager.GetAssociatedElementId(element.InternalElement.Id)) as Autodesk.Revit.DB.Structure.AnalyticalElement);
        }

        /// <inheritdoc cref="Abstract_AnalyticalAutomation_CalculateAdjustmentData" />
        public abstract void CalculateAdjustmentData();

        /// <summary>
        ///     Virtual ToString override. Used for all sub classes.
        /// </summary>
        /// <param name="format"></param>
        /// <param name="formatProvider"></param>
        /// <returns>A String representation of the object.</returns>
        [IsVisibleInDynamoLibrary(false)]
        public override string ToString(string format, IFormatProvider formatProvider)
        {
            // Format and provider are ignored, so every subclass is shown through its plain
            // ToString.
            return ToString();
        }

        /// <summary>
        /// A method to check the correctness of the element given as a parameter to AssociateElements and AssociateElement methods.
        /// </summary>
        /// <param name="element">Physical element which will be associated with an analytical model.</param>
        /// <param name="editExistingAssociation">If set to <c>true</c> associations to other elements of given element will be updated instead of failing.</param>
        private static bool VerifyPhysicalElementForAssociation(Element element, bool editExistingAssociation = false)
        {
            if (RevitShared.Document.IsFamilyDocument)
                throw new ArgumentException(Resources.R102);

            var assocMngr =
                AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(RevitShared.Document);

            if (null == assocMngr || null == element)
                return false;

            // Only framing, columns, walls, floors and structural foundations can be linked; any
            // other category throws instead of returning false.
            if (!new List<BuiltInCategory>
            {
                BuiltInCategory.OST_StructuralFraming,
                BuiltInCategory.OST_StructuralColumns,
                BuiltInCategory.OST_Walls,
                BuiltInCategory.OST_Floors,
                BuiltInCategory.OST_StructuralFoundation
            }.Contains(element.InternalElement.Category.BuiltInCategory))
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture, Resources.R103, nameof(element), element.Id));
            }

            var revAssElementId = element.InternalElement.Id;
            var alreadyAssociated = assocMngr.HasAssociation(revAssElementId);
            // Without editExistingAssociation an element that is already linked throws; with it,
            // the old link is removed so the new one can replace it.
            if (!editExistingAssociation)
            {
                if (alreadyAssociated)
                    throw new ArgumentException(
                        string.Format(CultureInfo.InvariantCulture, Resources.R107, revAssElementId.Value) +
                        Environment.NewLine +
                        string.Format(CultureInfo.InvariantCulture, Resources.R105, nameof(editExistingAssociation)));
            }
            // The existing link is removed in its own transaction step, before the new link is
            // added.
            TransactionManager.Instance.EnsureInTransaction(RevitShared.Document);
            if (alreadyAssociated)
            {
                assocMngr.RemoveAssociation(revAssElementId);
            }

            // Ends this transaction step; the new link is added in a later one.
            TransactionManager.Instance.TransactionTaskDone();

            return true;
        }

        /// <summary>
        /// A method to check the correctness of the analytical model given as a parameter to AssociateElements and AssociateElement methods
        /// Either no associations can exist for analytical elements, or revit allows only to have a single association
        /// between analytical and physical elements. If a given analytical model is associated already it is removed
        /// </summary>
        /// <param name="analyticalElement">Analytical model which will be associated with a physical element.</param>
        /// <param name="editExistingAssociation">If set to <c>true</c> associations to other elements of given element will be updated instead of failing.</param>
        private static bool VerifyAnalyticalElementForAssociation(AnalyticalElement analyticalElement,
            bool editExistingAssociation = false)
        {
            // A null analytical element fails the check without throwing.
            if (analyticalElement == null)
                return false;

            var assocMngr =
                AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(RevitShared.Document);

            if (null == assocMngr)
                return false;

            var revassElementId = analyticalElement.InternalElementId;
            var alreadyAssociated = assocMngr.HasAssociation(revassElementId);
            // Same rule as for the physical element: an existing link throws unless
            // editExistingAssociation is set, in which case it is removed.
            if (!editExistingAssociation)
            {
                if (alreadyAssociated)
                    throw new ArgumentException(
                        string.Format(CultureInfo.InvariantCulture, Resources.R106, revassElementId.Value) +
                        Environment.NewLine +
                        string.Format(CultureInfo.InvariantCulture, Resources.R105, nameof(editExistingAssociation)));
            }

            // The old link is removed here, before the caller adds the new one.
            TransactionManager.Instance.EnsureInTransaction(RevitShared.Document);
            if (alreadyAssociated)
            {
                assocMngr.RemoveAssociation(revassElementId);
            }

            TransactionManager.Instance.TransactionTaskDone();

            return true;
        }
    }
}
