/*
 * Declares internal contracts and fixed value sets for reinforcement operations. Two interfaces
 * describe what an implementer provides: splitting, splicing and rejoining bars, and moving or
 * updating lap positions, always against a DocumentProxy and ElementIdProxy values. Beside them,
 * three opaque bridge structs each reserve 40 bytes for native counterparts. The rest are enums
 * whose explicit integers fix the meaning of each option, error or handle kind, so renumbering or
 * reordering members changes how any stored or passed value is read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.Proxy.DB.Structure
{
    /// <summary>
    /// Inherits both the external-server contract and the proxy base, so an implementer must
    /// satisfy both inherited interfaces as well as the four operations below.
    /// </summary>
    internal interface IRebarSpliceServerBase : Autodesk.Revit.Proxy.DB.ExternalService.IExternalServerBase, Autodesk.Revit.Proxy.ProxyHelper.ProxyInterfaceBase
    {
        /// <summary>
        /// Takes the bar to split, the options and a list of splice geometries, and returns a list
        /// of ids. The contract fixes neither how many ids come back nor their order.
        /// </summary>
        IList<ElementIdProxy> SpliceRebar(DocumentProxy document, ElementIdProxy rebarToSplit, RebarSpliceOptionsProxy spliceOptions, IList<RebarSpliceGeometryProxy> spliceGeometries);

        /// <summary>
        /// Takes two bar ids and yields a single id. Which id comes back, if either input, is left
        /// to the implementer.
        /// </summary>
        ElementIdProxy UnifyRebars(DocumentProxy document, ElementIdProxy firstRebar, ElementIdProxy secondRebar);

        /// <summary>
        /// U1 marshals the result as one byte, zero for false and nonzero for true, instead of the
        /// default four-byte BOOL. sourceEnd and targetEnd are plain ints, so the signature does
        /// not restrict their values.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool TransformLapPosition(DocumentProxy document, ElementIdProxy sourceRebarId, int sourceEnd, ElementIdProxy targetRebarId, int targetEnd, TransformProxy transform);

        /// <summary>
        /// Has no return value, so unlike TransformLapPosition it gives the caller no success flag;
        /// barEnd is again an unconstrained int.
        /// </summary>
        void UpdateShiftedBarInSplice(DocumentProxy document, ElementIdProxy rebarId, int barEnd);
    }

    /// <summary>
    /// Each of the three bridge structs in this file reserves 40 bytes with no visible fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 40)]
    [NativeCppClass]
    internal struct IRebarSpliceServerBridge
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 40)]
    [NativeCppClass]
    internal struct IRebarUpdateServerBridge
    {
    }

    internal interface IRebarInterfaceBase : Autodesk.Revit.Proxy.ProxyHelper.ProxyInterfaceBase
    {
        /// <summary>
        /// constrainSets is marshalled as a single byte. barIndex is an int with no range stated
        /// here.
        /// </summary>
        IList<ElementIdProxy> SplitRebar(DocumentProxy document, ElementIdProxy rebarToSplit, int barIndex, [MarshalAs(UnmanagedType.U1)] bool constrainSets);
    }

    [StructLayout(LayoutKind.Sequential, Size = 40)]
    [NativeCppClass]
    internal struct IRebarInterfaceBridge
    {
    }

    /// <summary>
    /// Values run 0 to 5 in declaration order, so HostSurface is the default value of this type.
    /// </summary>
    internal enum AlignedDistributionRebarHandlesProxy
    {

        HostSurface = 0,
        DistributionPath1 = 1,
        DistributionPath2 = 2,
        StartOfDistributionPath = 3,
        EndOfDistributionPath = 4,
        SetOrientation = 5,
    }

    internal enum AlignedFreeFormSetOrientationOptionsProxy
    {

        AlignedToDistributionPath = 0,
        Vertical = 1,
        ParallelToFace = 2,
        PerpendicularToFace = 3,
    }

    internal enum AreaReinforcementLayerTypeProxy
    {

        TopOrFrontMajor = 0,
        TopOrFrontMinor = 1,
        BottomOrBackMajor = 2,
        BottomOrBackMinor = 3,
    }

    internal enum BendingDetailAngularDimensionsDisplayOptionsProxy
    {

        AllAngles = 0,
        Exclude90Degrees = 1,
    }

    internal enum BendingDetailAngularDimensionsMeasurementOptionsProxy
    {

        Inside = 0,
        Outside = 1,
    }

    internal enum BendingDetailBendDiameterDimensionTypeProxy
    {
        Radial = 0,
        Diameter = 1,
    }

    internal enum BendingDetailCustomFieldMultipleValuesIndicatorOptionsProxy
    {
        Varying = 0,
        MinimumMaximum = 1,
    }

    internal enum BendingDetailDimensionTextPositionProxy
    {
        Default = 0,
        OutsideOfDimensionLine = 1,
    }

    internal enum BendingDetailDisplayModeProxy
    {

        Realistic = 0,
        Schematic = 1,
    }

    internal enum BendingDetailDisplayParametersOptionsProxy
    {
        ByValue = 0,
        ByName = 1,
    }

    internal enum BendingDetailFor3DShapesOptionsProxy
    {
        IsometricView = 0,
        PlanView = 1,
    }

    internal enum BendingDetailLevelOfDetailProxy
    {
        ByView = 0,
        Coarse = 1,
        Fine = 2,
    }

    internal enum BendingDetailSegmentLengthsDisplayOptionsProxy
    {

        Text = 0,
        Dimension = 1,
    }

    internal enum BendingDetailSegmentsRepresentationProxy
    {

        Standard = 0,
        Unfold = 1,
        Offset = 2,
    }

    internal enum BendingDetailTypeMultipleValuesIndicatorOptionsProxy
    {

        FromOneBar = 0,
        MinimumMaximum = 1,
    }

    internal enum BentFabricBendDirectionProxy
    {

        Major = 0,
        Minor = 1,
    }

    internal enum BentFabricStraightWiresLocationProxy
    {

        Right = 0,
        Left = 1,
    }

    internal enum FabricHostReferenceProxy
    {

        NotCutByCover = 0,
        CutByCover = 1,
    }

    internal enum FabricLapSplicePositionProxy
    {

        Aligned = 0,
        MajorHalfwayStagger = 1,
        MajorPassingStagger = 2,
        MinorHalfwayStagger = 3,
        MinorPassingStagger = 4,
    }

    internal enum FabricLocationProxy
    {

        TopOrExternal = 0,
        BottomOrInternal = 1,
    }

    /// <summary>
    /// BothEdges is 3, which equals StartingEdge | EndingEdge numerically. Without a Flags
    /// attribute, though, values compare only by equality, and ToString prints 3 as BothEdges, not
    /// as a combination.
    /// </summary>
    internal enum FabricSheetAlignmentProxy
    {

        Null = 0,
        StartingEdge = 1,
        EndingEdge = 2,
        BothEdges = 3,
    }

    /// <summary>
    /// Shares values 1 to 3 with RebarLayoutRuleProxy but differs at 0 and 4. Casting between the
    /// two would turn ActualSpacing (0) into Single and QuantitativeSpacing (4) into
    /// MinimumClearSpacing.
    /// </summary>
    internal enum FabricSheetLayoutPatternProxy
    {

        ActualSpacing = 0,
        FixedNumber = 1,
        MaximumSpacing = 2,
        NumberWithSpacing = 3,
        QuantitativeSpacing = 4,
    }

    internal enum FabricTagComponentReferenceProxy
    {

        MajorAxis = 0,
        MinorAxis = 1,
        Diagonal = 2,
        Intersection = 3,
    }

    internal enum MultiplanarOptionProxy
    {
        IncludeAllMultiplanarCurves = 0,
        IncludeOnlyPlanarCurves = 1,
    }

    internal enum RebarConstraintTargetHostFaceTypeProxy
    {

        FaceWithTagId = 0,
        Top = 1,
        Bottom = 2,
        End0 = 3,
        End1 = 4,
        Side0 = 5,
        Side1 = 6,
    }

    internal enum RebarConstraintTypeProxy
    {

        FixedDistanceToHostFace = 0,
        ToCover = 1,
        ToOtherRebar = 2,
        ToSurface = 3,
    }

    internal enum RebarConstraintsStatusProxy
    {

        Enabled = 0,
        AllDisabled = 1,
        SomeDisabled = 2,
    }

    internal enum RebarDeformationTypeProxy
    {
        Deformed = 0,
        Plain = 1,
    }

    internal enum RebarEndTypeProxy
    {

        None = 0,
        Hook = 1,
        EndTreatment = 2,
        Crank = 3,
    }

    /// <summary>
    /// Success is 0, so an unassigned field of this type reads as Success. The same holds for both
    /// splice error enums below.
    /// </summary>
    internal enum RebarFreeFormValidationResultProxy
    {
        Success = 0,
        Undefined = 1,
        NullCurve = 2,
        UnboundCurve = 3,
        InvalidLoop = 4,
        RebarCantBeBent = 5,
    }

    internal enum RebarGeometryTypeProxy
    {
        ShapeBased = 0,
        FreeForm = 1,
    }

    /// <summary>
    /// The splice values 1 to 9 precede the crank values 10 to 15. For a RebarSplicePositionProxy
    /// p, SpliceMainEndOn* is p + 1 and SpliceConnectedEndOn* is p + 4; Middle (1), for example,
    /// gives 2 and 5.
    /// </summary>
    internal enum RebarHandleBehaviorProxy
    {

        Default = 0,
        SpliceMainEndOnEnd1Position = 1,
        SpliceMainEndOnMiddlePosition = 2,
        SpliceMainEndOnEnd2Position = 3,
        SpliceConnectedEndOnEnd1Position = 4,
        SpliceConnectedEndOnMiddlePosition = 5,
        SpliceConnectedEndOnEnd2Position = 6,
        SpliceRebarPlaneOnSpliceSetExtent = 7,
        SpliceOutOfPlaneExtentOnSpliceSetExtent = 8,
        SpliceEdge = 9,
        CrankAtStartOnBarSegment = 10,
        CrankAtStartOnCrankSegment = 11,
        CrankAtStartOnCrankEnd = 12,
        CrankAtEndOnBarSegment = 13,
        CrankAtEndOnCrankSegment = 14,
        CrankAtEndOnCrankEnd = 15,
    }

    /// <summary>
    /// Undefined is -1, so the default value 0 is RebarPlane, not Undefined. Values 0 to 4 match
    /// TargetRebarConstraintTypeProxy, but 5 is CustomHandle here and BarBend there.
    /// </summary>
    internal enum RebarHandleTypeProxy
    {

        Undefined = -1,
        RebarPlane = 0,
        StartOfBar = 1,
        EndOfBar = 2,
        Edge = 3,
        OutOfPlaneExtent = 4,
        CustomHandle = 5,
    }

    /// <summary>
    /// Has no zero member, so default(RebarHookOrientationProxy) is 0, which names no value.
    /// RebarTerminationOrientationProxy has the same shape.
    /// </summary>
    internal enum RebarHookOrientationProxy
    {

        Left = 1,
        Right = -1,
    }

    internal enum RebarHostCategoryProxy
    {

        Other = 0,
        Part = 1,
        StructuralColumn = 2,
        StructuralFraming = 3,
        Wall = 4,
        Floor = 5,
        StructuralFoundation = 6,
        Stairs = 7,
        SlabEdge = 8,
    }

    internal enum RebarLayoutRuleProxy
    {

        Single = 0,
        FixedNumber = 1,
        MaximumSpacing = 2,
        NumberWithSpacing = 3,
        MinimumClearSpacing = 4,
    }

    internal enum RebarPresentationModeProxy
    {

        All = 0,
        FirstLast = 1,
        Middle = 2,
        Select = 3,
    }

    /// <summary>
    /// Encodes the side as a sign around Centerline at 0: Internal is -1 and External is +1.
    /// </summary>
    internal enum RebarShapeArcReferenceTypeProxy
    {

        Centerline = 0,
        Internal = -1,
        External = 1,
    }

    /// <summary>
    /// Starts at 1, so the default value 0 matches no member.
    /// </summary>
    internal enum RebarShapeBendAngleProxy
    {

        Acute = 1,
        Right = 2,
        Obtuse = 3,
    }

    internal enum RebarShapeDefinitionByArcTypeProxy
    {

        Arc = 0,
        LappedCircle = 1,
        Spiral = 2,
    }

    internal enum RebarShapeSegmentEndReferenceTypeProxy
    {
        Straight = 0,
        Exterior = 1,
    }

    /// <summary>
    /// Uses the same Left = 1 and Right = -1 as the hook orientation, but adds Default = 0 so the
    /// zero value has a name.
    /// </summary>
    internal enum RebarShapeVertexTurnProxy
    {

        Left = 1,
        Right = -1,
        Default = 0,
    }

    /// <summary>
    /// Shares Success, Unknown and InvalidRebar (0 to 2) with RebarSpliceErrorProxy. From 3 on, the
    /// two enums mean different things, so one must not be cast to the other.
    /// </summary>
    internal enum RebarSpliceByRulesErrorProxy
    {

        Success = 0,
        Unknown = 1,
        InvalidRebar = 2,
        TooBigHook = 3,
        TooSmallRunOut = 4,
        MaximumLengthBiggerThanBarLength = 5,
        TooBigArc = 6,
        CantSpliceAllTheBarsInSet = 7,
        LapLengthBiggerThanMaximumBarLength = 8,
        InvalidCombinationOfMaximumMinimumBarLengthAndLapLength = 9,
        TooBigCrank = 10,
    }

    internal enum RebarSpliceByRulesRunOutPositionProxy
    {

        Start = 0,
        End = 1,
    }

    internal enum RebarSpliceErrorProxy
    {

        Success = 0,
        Unknown = 1,
        InvalidRebar = 2,
        InvalidLineOrLinePlaneNormal = 3,
        LineDoesNotIntersectRebarBoundingBox = 4,
        SpliceGeometryOnHookOrFillet = 5,
        TooSmallSegments = 6,
        SpliceGeometryDoesNotIntersectAllTheBarsInTheSet = 7,
        SpliceGeometryAlmostParallelToBarSegment = 8,
        SpliceGeometryOnCrank = 9,
    }

    internal enum RebarSplicePositionProxy
    {
        End1 = 0,
        Middle = 1,
        End2 = 2,
    }

    /// <summary>
    /// None is 1, not 0, so an unassigned value of this type reads as BarPlane.
    /// </summary>
    internal enum RebarSpliceShiftOptionProxy
    {
        BarPlane = 0,
        None = 1,
    }

    internal enum RebarStyleProxy
    {

        Standard = 0,
        StirrupTie = 1,
    }

    internal enum RebarTerminationOrientationProxy
    {

        Left = 1,
        Right = -1,
    }

    internal enum RebarWorkInstructionsProxy
    {

        Bent = 0,
        Straight = 1,
    }

    internal enum ReinforcementAbbreviationObjectTypeProxy
    {
        Area = 0,
        Path = 1,
    }

    internal enum ReinforcementBarOrientationProxy
    {

        TopOrExterior = 0,
        NearSide = 1,
        BottomOrInterior = 2,
        FarSide = 3,
    }

    internal enum ReinforcementFilletingOptionsProxy
    {

        IncludeFillets = 0,
        IncludeDrawnArcs = 1,
        UntrimmedSegments = 2,
    }

    internal enum ReinforcementNumberingMethodProxy
    {

        NumberBarsIndividually = 0,
        AssignUniqueNumberPerSet = 1,
        MatchSetsWithIdenticalBars = 2,
    }

    /// <summary>
    /// None is the zero member, so an unassigned value reads as None.
    /// </summary>
    internal enum ReinforcementRoundingSourceProxy
    {

        None = 0,
        ReinforcementSettings = 1,
        Type = 2,
        Element = 3,
    }

    internal enum StirrupTieAttachmentTypeProxy
    {
        InteriorFace = 0,
        ExteriorFace = 1,
    }

    internal enum SurfaceDistributionRebarHandlesProxy
    {

        HostSurface = 0,
        StartSurface = 1,
        EndSurface = 2,
    }

    /// <summary>
    /// Extends the handle-type values 0 to 4 with BarBend = 5 and HookBend = 6.
    /// </summary>
    internal enum TargetRebarConstraintTypeProxy
    {

        RebarPlane = 0,
        StartOfBar = 1,
        EndOfBar = 2,
        Edge = 3,
        OutOfPlaneExtent = 4,
        BarBend = 5,
        HookBend = 6,
    }

    /// <summary>
    /// Uses the same numbering as BentFabricBendDirectionProxy: Major = 0 and Minor = 1.
    /// </summary>
    internal enum WireDistributionDirectionProxy
    {

        Major = 0,
        Minor = 1,
    }
}
