using System;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.DesignScript.Runtime;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using DynamoRevitExtensionsTeltaLia.DynHelpers;
using DynamoRevitExtensionsTeltaLia.RvtDyn;
using DynamoRevitExtensionsTeltaLia.RvtExt;
using DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt;
using DynamoServices;
using RevitServices.Transactions;
using AnalyticalAutomation.Geometry;
using AnalyticalAutomation.RevitElements;
using AnalyticalAutomation.Utilities;
using Revit.GeometryConversion;
using Dynamo.Graph.Nodes;
using ProtoGeometry = Autodesk.DesignScript.Geometry;
using RevitElement = Revit.Elements.Element;
using ActualLocationHelpers = DynamoRevitExtensionsTeltaLia.DynHelpers.ActualLocationHelpers;

namespace AnalyticalAutomation.AnalyticalElements
{
    /// <summary>
    /// This class represents a element that carries the analytical geometry of 1D curve,
    /// it is intended for structural modeling in Revit. This element derives from <see cref="AnalyticalElement"/> base class where
    /// further information specific to analytical element is available.
    /// </summary>
    [RegisterForTrace]
    public class AnalyticalMember : AnalyticalElement
    {
        /// <summary>
        /// This property allows access to real Revit class.
        /// </summary>
        internal Autodesk.Revit.DB.Structure.AnalyticalMember InternalAnalyticalMember { get; private set; }

        /// <summary>
        /// This method allows retrieval of analytical element Id and its
        /// derivation.
        /// </summary>
        public override Autodesk.Revit.DB.Element InternalElement
        {
            // Returns null until one of the private constructors has stored the Revit member, so
            // the base class sees no element before then.
            get { return InternalAnalyticalMember; }
        }

        private AnalyticalMember(Autodesk.Revit.DB.Structure.AnalyticalMember analyticalMember)
        {
            // The member is wrapped as it stands; no transaction is opened and nothing in the
            // document changes.
            SafeInit(() => InitExistingAnalyticalMember(analyticalMember));
        }

        private AnalyticalMember(Autodesk.Revit.DB.Curve curve)
        {
            // The Revit member is created inside SafeInit, within a transaction that is ensured
            // here, so ByCurve and ByElement need not open one themselves.
            TransactionManager.Instance.EnsureInTransaction(RevitShared.Document);
            SafeInit(() => InitNewAnalyticalMember(curve));
            TransactionManager.Instance.TransactionTaskDone();
        }

        private void InitExistingAnalyticalMember(Autodesk.Revit.DB.Structure.AnalyticalMember analyticalMember)
        {
            InternalSetAnalyticalMember(analyticalMember);
        }

        // for a new one
        private void InitNewAnalyticalMember(Autodesk.Revit.DB.Curve curve)
        {
            var analyticalMember = Autodesk.Revit.DB.Structure.AnalyticalMember.Create(RevitShared.Document, curve);
            InternalSetAnalyticalMember(analyticalMember);
        }

        //to be Internal fields and methods set
        private void InternalSetAnalyticalMember(Autodesk.Revit.DB.Structure.AnalyticalMember analyticalMember)
        {
            // Id and UniqueId are cached together with the element, so they always refer to the
            // member that was stored last.
            this.InternalAnalyticalMember = analyticalMember;
            this.InternalElementId = analyticalMember.Id;
            this.InternalUniqueId = analyticalMember.UniqueId;
        }

        /// <summary>
        /// This method allows setting of curve on analytical element. In order for this
        /// element to be visible end point of a curve must touch other analytical nodes.
        /// </summary>
        /// <param name="curve">New curve to be set</param>
        [IsVisibleInDynamoLibrary(false)]
        public void SetCurve(ProtoGeometry.Curve curve)
        {
            // A null curve leaves the member unchanged instead of throwing, unlike ByCurve, which
            // rejects null.
            if (curve == null) return;

            if (!AnalyticalAutomation.Geometry.Curve.IsValidForAnalyticalMemberWithStatus(curve, out var status))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, Properties.Resources.R108, status.Message, "curve"));
            }

            // The transaction is ensured before the geometry is converted and set, and released
            // after, so the curve change is committed as one task.
            TransactionManager.Instance.EnsureInTransaction(RevitShared.Document);
            SetCurve(curve.ToRevitType());
            TransactionManager.Instance.TransactionTaskDone();
        }

        private void SetCurve(Autodesk.Revit.DB.Curve curve)
        {
            // This overload does no validation and opens no transaction; callers inside ByElement
            // rely on the transaction already held by the surrounding node.
            InternalAnalyticalMember.SetCurve(curve);
        }

        /// <summary>
        /// This method returns the curve associated with analytical member.
        /// </summary>
        public ProtoGeometry.Curve Curve
        {
            get { return InternalAnalyticalMember.GetCurve().ToProtoType(); }
        }

        /// <summary>
        /// This property retrieves type structural role.
        /// </summary>
        public object StructuralRole
        {
            get { return InternalAnalyticalMember.StructuralRole; }
        }

        /// <summary>
        /// This method allows user to set the structural role for this analytical member. If null is provided structural
        /// role will get set to non-structural.
        /// </summary>
        /// <param name="structuralRole">Structural role to be set (nullable)</param>
        /// <returns name="analyticalMember">Element Analytical Member with structural role set</returns>
        public AnalyticalMember SetStructuralRole(AnalyticalStructuralRole? structuralRole)
        {
            // A null role is treated as an explicit request for non-structural, not as "leave
            // unchanged".
            if (!structuralRole.HasValue)
            {
                structuralRole = AnalyticalStructuralRole.StructuralRoleNonStructural;
            }

            TransactionManager.Instance.EnsureInTransaction(RevitShared.Document);
            InternalAnalyticalMember.StructuralRole = structuralRole.Value;
            TransactionManager.Instance.TransactionTaskDone();

            return this;
        }

        #region --- Constructors ---

        /// <summary>
        /// This constructor will create a standalone or empty analytical member within Revit.
        /// This should not to be confused with elements that can physically occupy certain space. Analytical element exists
        /// in Revit's structural analysis and design and is used to represent abstract 1D nominal geometry for
        /// structural modeling.
        /// </summary>
        public static AnalyticalMember ByCurve(ProtoGeometry.Curve curve)
        {
            // Analytical members can only exist in a project document, so family documents are
            // rejected before any geometry work.
            if (RevitShared.Document.IsFamilyDocument)
            {
                throw new ArgumentException(AnalyticalAutomation.Properties.Resources.R109);
            }

            if (curve == null)
            {
                throw new ArgumentNullException("curve");
            }

            // An invalid curve is reported as a node warning and yields null instead of an
            // exception, so one bad curve in a list does not stop the rest.
            if (!AnalyticalAutomation.Geometry.Curve.IsValidForAnalyticalMemberWithStatus(curve, out var status))
            {
                var message = string.Format(CultureInfo.InvariantCulture, Properties.Resources.R110, status.Message, "curve");
                RevitShared.WriteError(status.Message);
                return null;
            }
            return new AnalyticalMember(curve.ToRevitType());
        }

        /// <summary>
        /// This method will create list of <see cref="AnalyticalElement"/> from supplied curve.
        /// This might be useful for nodes that are expecting list of elements.
        /// </summary>
        /// <param name="curve">Geometrical property of element</param>
        public static List<AnalyticalElement> ByCurves(ProtoGeometry.Curve curve)
        {
            var result = new List<AnalyticalElement>();
            var am = ByCurve(curve);
            // Returns null rather than an empty list when the curve is invalid, mirroring ByCurve.
            if (am == null) return null;
            result.Add(am);
            return result;
        }
        #endregion

        #region --- Constructors ---

        /// <summary>
        /// This constructor will create a new <see cref="AnalyticalMember"/> from existing <see cref="Revit.Elements.Element"/>, for example -
        /// walls, foundations, floors, structural framing, instances of structural columns and rebars.
        /// This should not to be confused with elements that can physically occupy certain space. Analytical element exists
        /// in Revit's structural analysis and design and is used to represent abstract 1D nominal geometry for
        /// structural modeling.
        /// </summary>
        /// <param name="element">Revit element that will be mirrored by an analytical element.</param>
        /// <param name="updateGeometry">
        /// If set to <c>true</c> the analytical member will be redrawn from the given Revit element which will ensure that this will reflect the element geometry.
        /// If set to <c>false</c> Revit doesn't verify whether given analytical member if outdated.
        /// </param>
        /// <param name="updateParameters">
        /// If set to <c>true</c> parameters of the analytical member will be updated from the given Revit element which will ensure that this will reflect the element parameters.
        /// If set to <c>false</c> Revit doesn't verify whether given analytical member parameters are outdated.
        /// </param>
        /// <param name="addAssociation">
        /// If null, the last association will be kept.
        /// If true, the given element will be associated with analytical member.
        /// If false, the existing association will be removed.
        /// </param>
        /// <returns name="element">Analytical member having same position and parameters as input element.</returns>
        [NodeCategory("Create")]
        public static AnalyticalMember ByElement(RevitElement element, bool updateGeometry = true, bool updateParameters = true, bool? addAssociation = true)
        {
            if (RevitShared.Document.IsFamilyDocument)
            {
                throw new ArgumentException(Properties.Resources.R109);
            }

            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            // The location is checked first so that an element without a usable curve location
            // fails with a message that names its Id.
            if (!AnalyticalAutomation.RevitElements.Element.HasActualLocationValidForAnalyticalMemberWithStatus(element, out var status))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, Properties.Resources.R111, status.Message, "element", element.Id));
            }

            // The member is created or updated within a transaction that is ensured here.
            TransactionManager.Instance.EnsureInTransaction(RevitShared.Document);

            // get analytical element
            AnalyticalMember analyticalMember = null;
            ActualLocationHelpers.LocationError error;
            // When no member is traced to this element yet, a new one is created from the
            // element's location; otherwise the traced member is reused.
            if (!(AnalyticalElement.GetTracedAnalyticalElementIfExists(element) is Autodesk.Revit.DB.Structure.AnalyticalMember existingAnalyticalMember))
            {
                // A location that is not a curve returns null without creating anything.
                if (!(AnalyticalAutomation.RevitElements.Element.GetActualLocation(element, out error, out string message) is ProtoGeometry.Curve curve)) return null;
                analyticalMember = new AnalyticalMember(curve.ToRevitType());
                analyticalMember.DeriveGeometricalParameters(element);
            }
            // if updating geometry -> return new curve and derive parameters
            // if not updating -> if updating parameters
            else
            {
                if (updateGeometry)
                {
                    if (!(AnalyticalAutomation.RevitElements.Element.GetActualLocation(element, out error, out string message) is ProtoGeometry.Curve curve)) return null;
                    analyticalMember = new AnalyticalMember(existingAnalyticalMember);

                    // The curve is only replaced when it actually differs, which avoids an
                    // unneeded change to the existing member.
                    if (!curve.IsAlmostEqualTo(analyticalMember.Curve))
                    {
                        analyticalMember.SetCurve(curve.ToRevitType());
                    }
                    // Rotation is derived again even if the curve is unchanged, because the
                    // rotation already set on the member would otherwise be added to the new one.
                    analyticalMember.DeriveGeometricalParameters(element); //derive geometrical here again due to API bug -> when rotation set, rotation previously set is added
                }
                else
                {
                    // Without a geometry update, the existing member keeps its curve and rotation
                    // exactly as they are.
                    analyticalMember = new AnalyticalMember(existingAnalyticalMember);
                }
            }

            // Parameters are applied after the geometry, so the role, section and material come
            // from the element in both the new and the reused path.
            if (updateParameters)
            {
                analyticalMember.DeriveNonGeometricalParameters(element);
            }

            // A null association keeps the current link; false calls AssociateElement with no
            // argument, which removes it.
            if (addAssociation != null)
            {
                if (addAssociation.Value)
                {
                    analyticalMember.AssociateElement(element);
                } else
                {
                    analyticalMember.AssociateElement();
                }
            }

            TransactionManager.Instance.TransactionTaskDone();
            return analyticalMember;
        }
        #endregion

        #region --- Updates based on changes ---
        public override void CalculateAdjustmentData()
        {
            var host = this.GetAssociatedElementIfExists();
            // Without an associated host there is nothing to measure, so the tolerance and the
            // nearby elements stay as they were.
            if (host == null) return;

            // Compute surrounding tolerance
            var thickness = AdjustmentUtilities.ComputeThickness(host.InternalElement).Item1;
            SurroundingTolerance = AdjustmentUtilities.GetSurroundingTolerance(host.InternalElement, thickness);

            // Collect nearby physical elements (those that interact with the analytical element)
            var elementsMai = AdjustmentUtilities.GetElementsBoundingBoxMap(new List<BuiltInCategory>()
            {
                BuiltInCategory.OST_StructuralFraming,
                BuiltInCategory.OST_StructuralColumns,
                BuiltInCategory.OST_Walls,
                BuiltInCategory.OST_Floors,
            });

            // Only elements of the four listed categories whose inflated bounding boxes meet the
            // host are collected as nearby elements.
            var elements = AdjustmentUtilities.FindJoinedElements(host.InternalElement, elementsMai, new InflateOptions(InflateType.AllSides));

            foreach (ElementId id in elements)
            {
                // Ids are added to the existing collection without clearing it first, so repeated
                // calls accumulate.
                NearbyPhysicalElements.Add(id);
            }
        }

        #endregion

        #region --- Parameters update methods ---

        /// <summary>
        /// This method derviews the geometrical parameters.
        /// </summary>
        /// <param name="element">Revit element to derive parameters from.</param>
        protected override void DeriveGeometricalParameters(RevitElement element, Dictionary<long, ElementGeometricalData> geomDataDict = null)
        {
            if (element == null) { return; }

            // Only the rotation is geometric here; the curve itself is set by the caller.
            setSectionRotation(element);
        }


        /// <summary>
        /// This method derviews the nongeometrical parameters.
        /// </summary>
        /// <param name="element">Revit element to derive parameters from.</param>
        protected override void DeriveNonGeometricalParameters(RevitElement element)
        {
            if (element == null) { return; }

            setStructuralRole(element);
            setSectionType(element);
            setStructuralMaterial(element);
        }

        /// <summary>
        /// This method resets the geometrical parameters.
        /// </summary>
        private void cleanGeometricalParameters()
        {
            // 0 means the section is not rotated about the member axis.
            InternalAnalyticalMember.CrossSectionRotation = 0;
        }

        /// <summary>
        /// This method resets the nongeometrical parameters.
        /// </summary>
        private void cleanNonGeometricalParameters()
        {
            InternalAnalyticalMember.StructuralRole = AnalyticalStructuralRole.StructuralRoleNonStructural;
            // -1 is the invalid element id, so the member ends up with no section type and no
            // material.
            InternalAnalyticalMember.SectionTypeId = new ElementId(-1L);
            InternalAnalyticalMember.MaterialId = new ElementId(-1L);
        }


        /// <summary>
        /// This method serves to connect default roles from StructuralRole enum to Analyticals
        /// </summary>
        /// <param name="element">Revit element to derive parameters from.</param>
        private void setStructuralRole(RevitElement element)
        {
            // Only framing and columns get a specific role; every other category, such as walls or
            // floors, falls back to non-structural.
            switch (element.InternalElement.Category.BuiltInCategory)
            {
                case BuiltInCategory.OST_StructuralFraming:
                    InternalAnalyticalMember.StructuralRole = AnalyticalStructuralRole.StructuralRoleBeam;
                    break;
                case BuiltInCategory.OST_StructuralColumns:
                    InternalAnalyticalMember.StructuralRole = AnalyticalStructuralRole.StructuralRoleColumn;
                    break;
                default:
                    InternalAnalyticalMember.StructuralRole = AnalyticalStructuralRole.StructuralRoleNonStructural;
                    break;
            }
        }

        /// <summary>
        /// This method serves to set rotation of section (of element) to the analytical member.
        /// </summary>
        /// <param name="element">Revit element to derive parameters from.</param>
        private void setSectionRotation(RevitElement element)
        {
            // axis rotation for rebars, member axis for beams and columns
            Transform transform = null;
            // Only instances have a total transform; for other elements the rotation can come only
            // from the rotation parameter.
            if (element.InternalElement is Autodesk.Revit.DB.Instance instance)
            {
                transform = instance.GetTotalTransform();
            }

            var rotation = 0.0; //mind that it is in radians, but it must be set in degrees -> but when rotation set to 360 (2*PI) other logic in the api is triggered => must be set to 0
            //try to get area reinforcement rotation parameter
            var parameter = element.InternalElement.get_Parameter(BuiltInParameter.ROOM_ROTATION_PARAM);
            // When the element has the rotation parameter, its value is used as it stands and the
            // instance's basis is ignored.
            if (parameter != null)
            {
                rotation = parameter.AsDouble();
            }
            //not driven by parameters -> get rotation from basis X vectors
            else
            {
                // elements that cannot be rotated (for x=0) as the host (framing internal family) is rotated (element IS DESIGNED to accommodate rotation)
                var parameterInstanceElem = element.InternalElement.get_Parameter(BuiltInParameter.STRUCTURAL_BEAM_END0_ELEVATION);
                // Framing whose end elevation parameter reads 0 as an integer keeps the member's
                // current rotation, as that family already carries its rotation.
                if (element.InternalElement.Category.BuiltInCategory == BuiltInCategory.OST_StructuralFraming && parameterInstanceElem is not null && parameterInstanceElem.AsInteger() == 0) { return; }
                if (transform == null) { return; }
                // Angle of the instance X axis measured to the global X axis about global Z, in
                // radians from 0 to 2π.
                rotation = transform.BasisX.AngleOnPlaneTo(XYZ.BasisX, XYZ.BasisZ);
            }

            // if rotation angle defined against totally the same basis, arbitrary small imprecision -> API throws an error (that rotation is not allowed)
            if (Math.Abs(Math.Abs(rotation) - 2*Math.PI) <= 0.0001) { rotation = 0.0; }

            // Values within 0.0001 of ±2π have already been set to 0 here, for example 6.28315
            // becomes 0, because the API rejects a full turn.
            InternalAnalyticalMember.CrossSectionRotation = rotation;
            if (transform != null)
            {
                var anaTransform = InternalAnalyticalMember.GetTransform();

                var basisX = anaTransform.BasisX;
                // If the element's Z axis is parallel to the member axis, as for a vertical
                // column, its Y axis is used instead, so the cross product below is never zero.
                var basisYdraft = transform.BasisZ.ToVector(false).IsAlmostParallel(basisX.ToVector(false)) ? transform.BasisY : transform.BasisZ;
                // The cross product order decides which way Y points; a mirrored instance can give
                // a flipped Y.
                var basisY = basisYdraft.CrossProduct(basisX).Normalize(); // can be flip (mirrored)
                // Z is rebuilt from X and Y so the three axes stay orthonormal and right-handed.
                var basisZ = basisX.CrossProduct(basisY).Normalize();

                anaTransform.BasisY = basisY;
                anaTransform.BasisZ = basisZ;

                // transform base on element in manner of rotation
                if (Math.Abs(rotation) > 0.0001)
                {
                    var rotTransform = Transform.CreateRotation(XYZ.BasisX, rotation);
                    // The rotation is about the member's local X axis, because it is multiplied on
                    // the right of the member's transform.
                    anaTransform = anaTransform.Multiply(rotTransform); //may be shifted from the tool
                }
                
                InternalAnalyticalMember.SetTransform(anaTransform);
            }
        }

        /// <summary>
        /// This method serves to set section type to the analytical member.
        /// </summary>
        /// <param name="element">Revit element to derive parameters from.</param>
        private void setSectionType(RevitElement element)
        {
            // Only family instances have a symbol; for walls or floors the section type already on
            // the member is kept.
            if (RevitShared.Document.GetElement(element.UniqueId) is FamilyInstance instance)
            {
                InternalAnalyticalMember.SectionTypeId = instance.Symbol.Id;
            }
        }

        /// <summary>
        /// This method serves to set material to the analytical member.
        /// </summary>
        /// <param name="element">Revit element to derive parameters from.</param>
        private void setStructuralMaterial(RevitElement element)
        {
            // Takes the element's material as reported by the helper, even when that is the
            // invalid id.
            InternalAnalyticalMember.MaterialId = element.InternalElement.GetMaterialId();
        }

        #endregion

        #region --- Wrapping methods ---
        internal static AnalyticalMember ConvertFromRVTElement(Autodesk.Revit.DB.Structure.AnalyticalMember element)
        {
            // Wraps the given member as it is, without creating anything and without a
            // transaction.
            return new AnalyticalMember(element);
        }
        #endregion

        #region --- ToString ---

        /// <summary>
        /// Gives string ID information about this element.
        /// </summary>
        /// <returns></returns>
        [IsVisibleInDynamoLibrary(false)]
        public override string ToString()
        {
            // A deleted or unset member falls back to the type name, so ToString never touches a
            // stale Revit object.
            if (InternalAnalyticalMember != null && InternalAnalyticalMember.IsValidObject)
            {
                var typeName = InternalAnalyticalMember.StructuralRole.ToString();
                // The invalid id is compared by value so that the name is looked up only for
                // members that have a material or section assigned.
                var material = InternalAnalyticalMember.MaterialId.Value != ElementId.InvalidElementId.Value ? RevitShared.Document.GetElement(InternalAnalyticalMember.MaterialId).Name : AnalyticalAutomation.Properties.Resources.R112;
                var section = InternalAnalyticalMember.SectionTypeId.Value != ElementId.InvalidElementId.Value ? RevitShared.Document.GetElement(InternalAnalyticalMember.SectionTypeId).Name : AnalyticalAutomation.Properties.Resources.R112;
                return string.Format(CultureInfo.InvariantCulture, AnalyticalAutomation.Properties.Resources.R113, typeName, material, section, Curve.ToString());
            } else
                return base.GetType().Name;
        }

        #endregion
    }

}
