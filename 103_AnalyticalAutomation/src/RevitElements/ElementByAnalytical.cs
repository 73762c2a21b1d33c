/*
 * Creates or updates the physical beam or column that corresponds to a Revit analytical member.
 * ByAnalyticalMember chooses framing or column from the category of the member's section type. It
 * then either builds a new element through TryCreateStructuralFraming or TryCreateStructuralColumn
 * and associates it, or updates the element already associated. Creation funnels through
 * TryCreateStructuralLinearElement with a CreationMethod delegate. Updates go through
 * UpdatePhysicalElementLocation and UpdateChangedParameters, which compares a
 * LinearElementParametersValuesSet snapshot with the analytical values. Most failures come back as
 * message strings built by ERROR rather than as exceptions, so the node outputs either the element
 * or a message.
 */
using System;
using System.Globalization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Dynamo.Graph.Nodes;
using DynamoUnits;
using Revit.GeometryConversion;

namespace AnalyticalAutomation.RevitElements
{
    public static partial class Element
    {
        /// <summary>
        /// Renders new Revit element or updates already associated element.
        /// <br> </br>
        /// If analytical member has not been mapped to Revit element yet or it is associated to another element of incompatible type, 
        /// new element will be created or an existing element updated 
        /// using analytical member parameters values or provided optional input.
        /// <br> </br>
        /// If analytical member is mapped to the Revit element of compatible type, analytical member settings will be pushed to the Revit element.
        /// <para>Args:</para>
        /// <para>    analyticalMember: Dynamo analytical member.</para>
        /// <para>    updateGeometry: True if Revit element geometry should be updated to Analytical Member geometry, or false to preserve original element geometry.</para>
        /// <para>    updateParameters: True if Revit element changeable parameters values should be updated to values defined with Analytical Member, or false to preserve original parameters values of element.</para>
        /// <para>    preserveExistingJoin: True if Revit element should preserve its current join ending definitons when being updated (not affected by the value of the generateDefaultJoin input), or false if new join ending definitons should be applied when updating the element.</para>
        /// <para>    generateDefaultJoin: Set to true to allow joining ends of structural framing element at nodes on the Structural framing category layer,
        /// or false to disallow joining / cutting of the beam or column material for all wall categories at the database level (also known as Join at End).
        /// </para>
        /// </summary>
        [NodeCategory("Create")]
        public static object ByAnalyticalMember(
            Revit.Elements.Element analyticalMember,
            bool updateGeometry = true,
            bool updateParameters = true,
            bool preserveExistingJoin = true,
            bool generateDefaultJoin = true)
        {
            // Everything runs only in a project document; in a family document the node returns an
            // error message instead.
            if (!RevitShared.Document.IsFamilyDocument)
            {
                if (analyticalMember == null)
                    return ERROR(new ArgumentNullException(nameof(analyticalMember)).ToString());

                if (!(analyticalMember.InternalElement is Autodesk.Revit.DB.Structure.AnalyticalMember))
                    return ERROR($"{Properties.Resources.ElementMustBeAnalyticalMember}", analyticalMember.Id);

                // The generic element is converted to the package's AnalyticalMember wrapper. That
                // wrapper's InternalElement is checked again below, and it gives access to the
                // curve and association helpers.
                var analyticalMemberDyn = AnalyticalAutomation.AnalyticalElements.AnalyticalElement.ConvertFromElement(analyticalMember) 
                    as AnalyticalAutomation.AnalyticalElements.AnalyticalMember;

                if (!(analyticalMemberDyn.InternalElement is Autodesk.Revit.DB.Structure.AnalyticalMember analyticalMemberRvt))
                    return ERROR($"{Properties.Resources.ElementNotValid}", analyticalMember.Id);

                // The section type decides the physical category: a type in the structural framing
                // category produces a beam, and a type in any other category produces a column.
                var sectionTypeId = analyticalMemberRvt.SectionTypeId;

                // A section type id that resolves to no element stops here, before its category is
                // read.
                if (RevitShared.Document.GetElement(sectionTypeId) is null)
                    return ERROR($"{Properties.Resources.AnalyticalMemberDoesntHaveSectionType}", analyticalMember.Id);

                var sectionTypeRvtCategory =
                    RevitShared.Document.GetElement(sectionTypeId).Category.BuiltInCategory;

                // The same type id is wrapped as a Dynamo FamilyType so that it can be passed to
                // the Dynamo creation factories.
                var structuralFramingTypeDyn = Revit.Elements.ElementSelector.ByElementId(sectionTypeId.Value) as Revit.Elements.FamilyType;

                var associatedElement = analyticalMemberDyn.GetAssociatedElementIfExists();

                Revit.Elements.Element physicalElementDyn;

                // With no associated element yet, a new element is created. Framing gets its end
                // joins set from generateDefaultJoin; columns get no join setting.
                if (associatedElement is null)
                {
                    if (sectionTypeRvtCategory == BuiltInCategory.OST_StructuralFraming)
                    {
                        string errorMessage;
                        physicalElementDyn = TryCreateStructuralFraming(analyticalMemberDyn, structuralFramingTypeDyn, out errorMessage);
                        // A TryCreate method signals failure by a non-null message together with a
                        // null element, so the message is what gets checked here.
                        if (errorMessage != null) return ERROR(errorMessage);

                        SetStructuralFramingJoin(physicalElementDyn, generateDefaultJoin);
                    }
                    else
                    {
                        string errorMessage;
                        physicalElementDyn = TryCreateStructuralColumn(analyticalMemberDyn, structuralFramingTypeDyn, out errorMessage);
                        if (errorMessage != null) return ERROR(errorMessage);
                    }

                    analyticalMemberDyn.AssociateElementWithNoElementTypeCheck(physicalElementDyn);

                    // update dynamo parameters of element, because TryCreate -method do not check and 
                    // set changed parameters (direct and constraint to other elements)
                    var defaultPhysicalValues = LinearElementParametersValuesSet.GetFrom(physicalElementDyn);
                    // The snapshot of the freshly created element is compared with the analytical
                    // type, material and rotation, so only values that differ are written.
                    UpdateChangedParameters(analyticalMemberRvt, physicalElementDyn, defaultPhysicalValues);

                    return physicalElementDyn;
                }
                else
                {
                    // if there is existing element that is part of group even one-to-one relation should be preserved,
                    // if relation broken - do not allow existing element update
                    if (!analyticalMember.IsOneToOneRelation())
                        return null;

                    // Holds the associated element's current type, material, rotation and
                    // category. It serves both for the category comparison and as the baseline for
                    // UpdateChangedParameters.
                    LinearElementParametersValuesSet currentPhysicalValues;

                    // Any exception while taking the snapshot of the associated element is
                    // reported as an association to another type, and nothing is updated.
                    try
                    {
                        currentPhysicalValues = LinearElementParametersValuesSet.GetFrom(associatedElement);
                    }
                    catch (Exception)
                    {
                        return ERROR(
                            $"{Properties.Resources.AnalyticalMemberAssociatedToAnotherType_NoUpdate}",
                            analyticalMember.Id);
                    }

                    // if analytical member is associated element of different category - recreate physical element 
                    if (sectionTypeRvtCategory != currentPhysicalValues.Category)
                    {
                        // The old element is deleted and the association removed before the
                        // replacement is created. A deletion failure returns its message and
                        // leaves the association in place.
                        string errorMessage;
                        TryToDeleteRevitElement(associatedElement.InternalElement.Id, out errorMessage);
                        if (errorMessage != null) return ERROR(errorMessage);

                        analyticalMemberDyn.RemoveAssociation();

                        if (sectionTypeRvtCategory == BuiltInCategory.OST_StructuralFraming)
                        {
                            string errorMessage1;
                            physicalElementDyn = TryCreateStructuralFraming(analyticalMemberDyn, structuralFramingTypeDyn, out errorMessage1);
                            if (errorMessage1 != null) return ERROR(errorMessage1);

                            SetStructuralFramingJoin(physicalElementDyn, generateDefaultJoin);
                        }
                        else
                        {
                            string errorMessage1;
                            physicalElementDyn = TryCreateStructuralColumn(analyticalMemberDyn, structuralFramingTypeDyn, out errorMessage1);
                            if (errorMessage1 != null) return ERROR(errorMessage1);
                        }

                        analyticalMemberDyn.AssociateElementWithNoElementTypeCheck(physicalElementDyn);

                        // update dynamo parameters of element, because TryCreate -method do not check and 
                        // set changed parameters (direct and constraint to other elements)
                        var defaultPhysicalValues = LinearElementParametersValuesSet.GetFrom(physicalElementDyn);
                        // Same parameter sync as on the creation path, measured against the new
                        // element's default values.
                        UpdateChangedParameters(analyticalMemberRvt, physicalElementDyn, defaultPhysicalValues);

                        return physicalElementDyn;
                    }

                    // From here on the categories match, so the existing element is updated in
                    // place.
                    physicalElementDyn = associatedElement;
                    // An element inside a group is returned unchanged, with no geometry, parameter
                    // or join update.
                    if (physicalElementDyn.InternalElement.GroupId != ElementId.InvalidElementId)
                    {
                        return physicalElementDyn;
                    }

                    if (updateGeometry)
                    {
                        // The curve is validated for the target category before anything changes,
                        // so an invalid curve returns an error even when the element is pinned.
                        if (sectionTypeRvtCategory == BuiltInCategory.OST_StructuralFraming)
                        {
                            if (!analyticalMemberDyn.Curve.HasGeometryValidForStructuralFraming())
                            {
                                return ERROR(
                                    $"{Properties.Resources.AnalyticalMemberOfStructuralFramingWithInvalidGeometry}",
                                    analyticalMember.Id);
                            }
                        }
                        else
                        {
                            if (!analyticalMemberDyn.Curve.HasGeometryValidForColumn())
                            {
                                return ERROR(
                                    $"{Properties.Resources.AnalyticalMemberOfStructuralColumnWithInvalidGeometry}",
                                    analyticalMember.Id);
                            }
                        }

                        // Only update valid and unpinned elements
                        if (!physicalElementDyn.InternalElement.Pinned)
                        {
                            // Columns are driven bottom to top. A curve from Z 10 to Z 0 is
                            // reversed to run from 0 to 10 before it is applied, matching the
                            // orientation that CreateStructuralColumn uses.
                            var curveDyn = analyticalMemberDyn.Curve;
                            if (sectionTypeRvtCategory == BuiltInCategory.OST_StructuralColumns
                                && curveDyn.StartPoint.Z > curveDyn.EndPoint.Z)
                            {
                                curveDyn = curveDyn.Reverse();
                            }

                            UpdatePhysicalElementLocation(
                                analyticalMemberRvt,
                                physicalElementDyn,
                                curveDyn.ToRevitType());
                        }
                    }

                    // The baseline is the snapshot taken before the geometry update.
                    if (updateParameters)
                    {
                        UpdateChangedParameters(analyticalMemberRvt, physicalElementDyn, currentPhysicalValues);
                    }

                    // Joins change only when preserveExistingJoin is false, and only on framing;
                    // columns are skipped.
                    if (!preserveExistingJoin
                        && physicalElementDyn.InternalElement.Category.BuiltInCategory == BuiltInCategory.OST_StructuralFraming)
                    {
                        SetStructuralFramingJoin(physicalElementDyn, generateDefaultJoin);
                    }

                    return physicalElementDyn;
                }
            }
            else
            {
                return ERROR($"{Properties.Resources.CannotBeUsedInAFamilyProject}");
            }
        }

        // Create

        private static Revit.Elements.Element TryCreateStructuralFraming(
            AnalyticalAutomation.AnalyticalElements.AnalyticalMember analyticalMemberDyn,
            Revit.Elements.FamilyType structuralFramingTypeDyn,
            out string errorMessage
        )
        {
            // Validates the analytical curve for framing, then creates the beam. An invalid curve
            // or any creation exception becomes errorMessage with a null element, which is how
            // ByAnalyticalMember detects the failure.
            Revit.Elements.Element structuralFramingDyn = null;

            errorMessage = null;

            if (!analyticalMemberDyn.Curve.HasGeometryValidForStructuralFraming())
            {
                errorMessage = ERROR(
                    $"{Properties.Resources.AnalyticalMemberOfStructuralFramingWithInvalidGeometry}", analyticalMemberDyn.Id);
                return structuralFramingDyn;
            }

            try
            {
                structuralFramingDyn = CreateStructuralFraming(analyticalMemberDyn, structuralFramingTypeDyn);
            }
            catch (Exception e)
            {
                errorMessage = ERROR(e.Message);
            }

            return structuralFramingDyn;
        }

        private static Revit.Elements.Element CreateStructuralFraming(
            AnalyticalAutomation.AnalyticalElements.AnalyticalMember analyticalMemberDyn,
            Revit.Elements.FamilyType structuralFramingTypeDyn)
        {
            var structuralFramingDyn = TryCreateStructuralLinearElement(analyticalMemberDyn, 
                structuralFramingTypeDyn,
                analyticalMemberDyn.Curve, 
                Revit.Elements.StructuralFraming.BeamByCurve);

            if (structuralFramingDyn != null)
            {
                // After creation, FABRICATION_PART_ASSEMBLY_CODE is set to 1 through the Dynamo
                // parameter helper; a null result from the delegate skips this step.
                structuralFramingDyn.SetElemDynParameterById(
                    BuiltInParameter.FABRICATION_PART_ASSEMBLY_CODE, 1);
            }

            return structuralFramingDyn;
        }

        private static Revit.Elements.StructuralFraming TryCreateStructuralColumn(
            AnalyticalAutomation.AnalyticalElements.AnalyticalMember analyticalMemberDyn,
            Revit.Elements.FamilyType structuralFramingTypeDyn,
            out string errorMessage)
        {
            // Same contract as TryCreateStructuralFraming, but with the column geometry check; the
            // exception text is returned without going through the id-formatting ERROR overload.
            Revit.Elements.StructuralFraming structuralFramingDyn = null;

            errorMessage = null;

            if (!analyticalMemberDyn.Curve.HasGeometryValidForColumn())
            {
                errorMessage = ERROR(
                    $"{Properties.Resources.AnalyticalMemberOfStructuralColumnWithInvalidGeometry}", analyticalMemberDyn.Id);
                return structuralFramingDyn;
            }

            try
            {
                structuralFramingDyn = CreateStructuralColumn(analyticalMemberDyn, structuralFramingTypeDyn);
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
            }

            return structuralFramingDyn;
        }

        private static Revit.Elements.StructuralFraming CreateStructuralColumn(
            AnalyticalAutomation.AnalyticalElements.AnalyticalMember analyticalMemberDyn,
            Revit.Elements.FamilyType structuralFramingType)
        {
            // Orients the curve so that its start is the lower end, and equal heights also take
            // the reversed curve. Example: a member from Z 12 down to Z 0 is reversed, and the
            // column is created from 0 up to 12.
            var orientedCurveDyn = analyticalMemberDyn.Curve.StartPoint.Z < analyticalMemberDyn.Curve.EndPoint.Z
                ? analyticalMemberDyn.Curve
                : analyticalMemberDyn.Curve.Reverse();

            var framingColumnDyn = TryCreateStructuralLinearElement(analyticalMemberDyn, structuralFramingType, orientedCurveDyn,
                Revit.Elements.StructuralFraming.ColumnByCurve);

            return framingColumnDyn;
        }

        private static Revit.Elements.StructuralFraming TryCreateStructuralLinearElement(
            AnalyticalAutomation.AnalyticalElements.AnalyticalMember analyticalMemberDyn,
            Revit.Elements.FamilyType structuralFramingTypeDyn,
            Autodesk.DesignScript.Geometry.Curve curveDyn,
            CreationMethod creationMethod
        )
        {
            // Shared by beam and column creation: the member's level becomes the host level, and
            // creationMethod decides which Dynamo factory builds the element.
            var analyticalMemberRvt = analyticalMemberDyn.InternalElement as Autodesk.Revit.DB.Structure.AnalyticalMember;

            // -1 is the value of ElementId.InvalidElementId, so a member without an assigned level
            // throws NotSupportedException. The TryCreate callers turn that exception into an
            // error message.
            if (analyticalMemberRvt.LevelId.Value == -1)
            {
                throw new NotSupportedException($"{Properties.Resources.AnalyticalMemberPropertiesNotFullyGenerated}");
            }

            var levelDyn = Revit.Elements.ElementSelector.ByElementId(analyticalMemberRvt.LevelId.Value) as Revit.Elements.Level;

            var structuralFramingDyn = creationMethod(curveDyn, levelDyn, structuralFramingTypeDyn);

            return structuralFramingDyn;
        }

        /// <summary>
        /// Writes to the physical element only the values that differ from the analytical member:
        /// type, structural material and cross-section rotation. Each is skipped when the snapshot
        /// shows the parameter is absent. Rotation is compared within RevitShared.Tolerance, so a
        /// smaller difference leaves the element untouched.
        /// </summary>
        private static void UpdateChangedParameters(
            Autodesk.Revit.DB.Structure.AnalyticalMember analyticalMemberRvt,
            Revit.Elements.Element physicalElementDyn,
            LinearElementParametersValuesSet currentPhysicalValues)
        {
            if (currentPhysicalValues.HasTypeParameter
                && currentPhysicalValues.Type != analyticalMemberRvt.SectionTypeId)
            {
                physicalElementDyn.SetElemDynParameterById(BuiltInParameter.ELEM_TYPE_PARAM,
                                                           analyticalMemberRvt.SectionTypeId);
            }

            if (currentPhysicalValues.HasStructuralMaterialParameter
                && currentPhysicalValues.StructuralMaterial != analyticalMemberRvt.MaterialId)
            {
                physicalElementDyn.SetElemDynParameterById(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM,
                                                           analyticalMemberRvt.MaterialId, true);
            }

            if (currentPhysicalValues.HasCrossSectionRotationParameter
                && !currentPhysicalValues.CrossSectionRotation.AlmostEquals(analyticalMemberRvt.CrossSectionRotation,
                                                        RevitShared.Tolerance))
            {
                physicalElementDyn.SetElemDynParameterById(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE,
                                                           analyticalMemberRvt.CrossSectionRotation);
            }

            // When the section type is a column type, the column's base and top levels are also
            // set from the member's reference levels. This lookup uses the section type id that
            // ByAnalyticalMember already confirmed resolves to an element.
            if ((BuiltInCategory)
                RevitShared.Document.GetElement(analyticalMemberRvt.SectionTypeId).Category.BuiltInCategory == BuiltInCategory.OST_StructuralColumns)
            {
                UpdateLevelsInheritedFromColumn(
                    analyticalMemberRvt,
                    physicalElementDyn as Revit.Elements.StructuralFraming);
            }
        }

        /// <summary>
        /// Moves an existing element onto the analytical curve. Curve-driven elements get the new
        /// curve only when an end point differs. Point-driven elements, such as vertical columns,
        /// have their location point moved in plan and their base and top offsets recomputed from
        /// the curve's end heights.
        /// </summary>
        private static void UpdatePhysicalElementLocation(
            Autodesk.Revit.DB.Structure.AnalyticalMember analyticalMemberRvt,
            Revit.Elements.Element physicalElementDyn,
            Autodesk.Revit.DB.Curve analyticalElemCurve)
        {
            // Any null input makes this a no-op, and so does an element that is not a
            // FamilyInstance.
            if (analyticalMemberRvt == null || physicalElementDyn == null || analyticalElemCurve == null)
                return;

            var elemCurveRvt = physicalElementDyn.InternalElement as FamilyInstance;
            if (elemCurveRvt == null)
                return;

            var locationRvt = elemCurveRvt.Location as LocationCurve;

            if (locationRvt != null && locationRvt.Curve != null)
            {
                // The end points are compared first so that an unchanged curve is not rewritten.
                if (!locationRvt.Curve.GetEndPoint(0).IsAlmostEqualTo(analyticalElemCurve.GetEndPoint(0))
                    || !locationRvt.Curve.GetEndPoint(1).IsAlmostEqualTo(analyticalElemCurve.GetEndPoint(1)))
                {
                    locationRvt.Curve = analyticalElemCurve;
                }
            }
            else
            {
                var locationPointRvt = elemCurveRvt.Location as LocationPoint;

                if (locationPointRvt != null)
                {
                    // Only X and Y come from the analytical start, and Z stays at the current
                    // point height, because height is expressed through the level offsets below.
                    // Example: location (0,0,3) and start (5,2,0) give the new point (5,2,3).
                    var analyticalMemberStartPointRvt = analyticalElemCurve.GetEndPoint(0);
                    var analyticalMemberStartPointWithPhysicalElementZRvt =
                        new XYZ(analyticalMemberStartPointRvt.X, analyticalMemberStartPointRvt.Y, locationPointRvt.Point.Z);

                    if (!locationPointRvt.Point.IsAlmostEqualTo(analyticalMemberStartPointWithPhysicalElementZRvt))
                    {
                        locationPointRvt.Point = analyticalMemberStartPointWithPhysicalElementZRvt;
                    }

                    // The curve's start and end Z are absolute heights;
                    // UpdateVerticalColumnOffsets turns them into offsets from the member's
                    // reference levels.
                    var columnBaseOffsetRvt = analyticalMemberStartPointRvt.Z;
                    var columnTopOffsetRvt = analyticalElemCurve.GetEndPoint(1).Z;
                    UpdateVerticalColumnOffsets(analyticalMemberRvt, elemCurveRvt, columnBaseOffsetRvt, columnTopOffsetRvt);
                }
            }
        }

        private static void UpdateVerticalColumnOffsets(
            Autodesk.Revit.DB.Structure.AnalyticalMember analyticalMemberRvt,
            FamilyInstance columnRvt,
            double columnBaseZ,
            double columnTopZ)
        {
            // Reads the member's low and high reference level ids and sets them as the column's
            // base and top levels, storing each height relative to that level's project elevation.
            // Example: a base Z of 0.5 over a level at elevation 0 gives base offset 0.5, and a
            // top Z of 12 under a level at 10 gives top offset 2. An id that does not resolve to a
            // Level leaves that end untouched.
            var lowestLevelIdRvt = analyticalMemberRvt.GetParameterById(BuiltInParameter.STRUCTURAL_REF_LEVEL_ELEVATION).AsElementId();
            var highestLevelIdRvt = analyticalMemberRvt.GetParameterById(BuiltInParameter.STRUCTURAL_REF_LEVEL_HIGH_ELEVATION).AsElementId();
            var levelFromIdRvt = RevitShared.Document.GetElement(lowestLevelIdRvt) as Autodesk.Revit.DB.Level;
            var levelToIdRvt = RevitShared.Document.GetElement(highestLevelIdRvt) as Autodesk.Revit.DB.Level;

            if (levelFromIdRvt != null)
            {
                columnRvt.SetParameterById(BuiltInParameter.FAMILY_BASE_LEVEL_PARAM, lowestLevelIdRvt);
                var baseColumnOffset = columnBaseZ - levelFromIdRvt.ProjectElevation;
                columnRvt.SetParameterById(BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM, baseColumnOffset);
            }
            if (levelToIdRvt != null)
            {
                columnRvt.SetParameterById(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM, highestLevelIdRvt);
                var topColumnOffset = columnTopZ - levelToIdRvt.ProjectElevation;
                columnRvt.SetParameterById(BuiltInParameter.FAMILY_TOP_LEVEL_OFFSET_PARAM, topColumnOffset);
            }
        }

        /// <summary>
        /// Copies the member's low and high reference level ids to the column's base and top level
        /// parameters without touching the offsets.
        /// </summary>
        private static void UpdateLevelsInheritedFromColumn(
            Autodesk.Revit.DB.Structure.AnalyticalMember analyticalMemberRvt,
            Revit.Elements.StructuralFraming associatedColumnDyn)
        {
            var analyticalMemberLowestLevelIdRvt = analyticalMemberRvt.GetParameterById(BuiltInParameter.STRUCTURAL_REF_LEVEL_ELEVATION).AsElementId();
            associatedColumnDyn.SetElemDynParameterById(BuiltInParameter.FAMILY_BASE_LEVEL_PARAM, analyticalMemberLowestLevelIdRvt);
            var analyticalMemberHighestLevelIdRvt = analyticalMemberRvt.GetParameterById(BuiltInParameter.STRUCTURAL_REF_LEVEL_HIGH_ELEVATION).AsElementId();
            associatedColumnDyn.SetElemDynParameterById(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM, analyticalMemberHighestLevelIdRvt);
        }


        /// <summary>
        /// Ends 0 and 1 are the start and end of the framing, and both get the same allow or
        /// disallow setting.
        /// </summary>
        private static void SetStructuralFramingJoin(Revit.Elements.Element structuralFramingDyn, bool isJoinAllowed)
        {
            if (isJoinAllowed)
            {
                StructuralFramingUtils.AllowJoinAtEnd(
                    structuralFramingDyn.InternalElement as FamilyInstance, 0);
                StructuralFramingUtils.AllowJoinAtEnd(
                    structuralFramingDyn.InternalElement as FamilyInstance, 1);
            }
            else
            {
                StructuralFramingUtils.DisallowJoinAtEnd(
                    structuralFramingDyn.InternalElement as FamilyInstance, 0);
                StructuralFramingUtils.DisallowJoinAtEnd(
                    structuralFramingDyn.InternalElement as FamilyInstance, 1);
            }
        }

        /// <summary>
        /// Identity overload: the message is returned as given, with no id substitution.
        /// </summary>
        private static string ERROR(string resourcesMessage)
        {
            return resourcesMessage;
        }

        private static string ERROR(string resourcesMessage, long elementId)
        {
            // Formats with the invariant culture, so the id's text does not depend on the current
            // culture. A message holding {0} gets the id at that place, and a message without a
            // placeholder comes back unchanged.
            var warning = string.Format(CultureInfo.InvariantCulture, resourcesMessage, elementId);
            return warning;
        }

        internal static void TryToDeleteRevitElement(
            ElementId elemToBeDeletedId,
            out string errorMessage)
        {
            errorMessage = null;

            // An invalid id is treated as nothing to delete and returns with no error.
            if (elemToBeDeletedId == ElementId.InvalidElementId)
            {
                return;
            }

            try
            {
                // A deletion exception is not rethrown; the caller instead gets a message carrying
                // the element id.
                RevitShared.Document.Delete(elemToBeDeletedId);
            }
            catch (Exception)
            {
                errorMessage = ERROR(
                    $"{Properties.Resources.AnalyticalCounterpartCannotBeDeleted}", elemToBeDeletedId.Value);
            }
        }

        /// <summary>
        /// Matches the signatures of the StructuralFraming.BeamByCurve and ColumnByCurve factories,
        /// so either one can be passed to TryCreateStructuralLinearElement.
        /// </summary>
        private delegate Revit.Elements.StructuralFraming CreationMethod(
            Autodesk.DesignScript.Geometry.Curve curve,
            Revit.Elements.Level level, Revit.Elements.FamilyType familyType);

        /// <summary>
        /// Snapshot of the values that UpdateChangedParameters compares. Each value comes with a
        /// flag telling whether the parameter existed, so an absent parameter is neither compared
        /// nor written. Category records the element's built-in category for the recreate decision
        /// in ByAnalyticalMember.
        /// </summary>
        private class LinearElementParametersValuesSet
        {
            public ElementId Type { get; private set; }
            public bool HasTypeParameter { get; private set; }

            public ElementId StructuralMaterial { get; private set; }
            public bool HasStructuralMaterialParameter { get; private set; }

            public double CrossSectionRotation { get; private set; }
            public bool HasCrossSectionRotationParameter { get; private set; }

            public BuiltInCategory Category { get; private set; }

            public static LinearElementParametersValuesSet GetFrom(Revit.Elements.Element element)
            {
                var parametersValues = new LinearElementParametersValuesSet();

                // A null parameter leaves HasTypeParameter false and Type at its default; the
                // material and rotation reads below follow the same pattern.
                var typeParameter = element.InternalElement.GetParameterById(BuiltInParameter.ELEM_TYPE_PARAM);
                parametersValues.HasTypeParameter = typeParameter != null;
                if (parametersValues.HasTypeParameter)
                {
                    parametersValues.Type = typeParameter.AsElementId();
                }

                var structuralMaterialParameter
                    = element.InternalElement.GetParameterById(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM);

                parametersValues.HasStructuralMaterialParameter = structuralMaterialParameter != null;
                if (parametersValues.HasStructuralMaterialParameter)
                {
                    parametersValues.StructuralMaterial = structuralMaterialParameter.AsElementId();
                }

                var crossSectionRotationParameter
                    = element.InternalElement.GetParameterById(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE);

                parametersValues.HasCrossSectionRotationParameter = crossSectionRotationParameter != null;
                if (parametersValues.HasCrossSectionRotationParameter)
                {
                    parametersValues.CrossSectionRotation = crossSectionRotationParameter.AsDouble();
                }

                // Category is read without a null check, so an element with no category throws
                // here, which ByAnalyticalMember reports as an association to another type.
                parametersValues.Category = (BuiltInCategory)element.InternalElement.Category.BuiltInCategory;
                return parametersValues;
            }

            /// <summary>
            /// Writes back only the parameters that were present when the snapshot was taken.
            /// </summary>
            public void CopyTo(Revit.Elements.Element element)
            {
                if (HasTypeParameter)
                {
                    element.SetElemDynParameterById(BuiltInParameter.ELEM_TYPE_PARAM, Type);
                }

                if (HasStructuralMaterialParameter)
                {
                    element.SetElemDynParameterById(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM, StructuralMaterial);
                }

                if (HasCrossSectionRotationParameter)
                {
                    element.SetElemDynParameterById(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE, CrossSectionRotation);
                }
            }
        }
    }
}
