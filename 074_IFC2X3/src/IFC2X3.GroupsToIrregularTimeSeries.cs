/*
 * Writes IFC2X3 entity instances as STEP Part 21 records, with one class per entity that keeps its
 * attributes as public fields and overrides WriteToP21. Each override writes the runtime type name
 * in upper case and an opening parenthesis, then the attributes in schema order separated by
 * commas, then a closing parenthesis, with inherited attributes ahead of the class's own. Every
 * attribute goes through the same three-way choice: "$" when unset, "*" when flagged derived, and
 * otherwise either "#" plus the referenced instance's EIN for entity-valued fields or the value's
 * own WriteToP21 for simple, enumeration and select values. Fields marked Inverse stay on the
 * objects but are never written, so only the Immediate fields shape the output.
 */
namespace IFC2X3 {
    using System;
    using EbInstanceModel;
    using System.IO;
    using System.Linq;
    using System.Collections.Generic;
    /// <summary>
    /// Load group entity whose record holds the five inherited group attributes followed by
    /// PredefinedType, ActionType, ActionSource, Coefficient and Purpose, ten positions in all.
    /// </summary>
    public class IfcStructuralLoadGroup : IfcGroup {
        /// <summary>
        /// The Immediate fields below are the ones WriteToP21 writes, in this declaration order,
        /// after the inherited attributes.
        /// </summary>
        [Immediate()]
        public IfcLoadGroupTypeEnum PredefinedType;
        [Immediate()]
        public IfcActionTypeEnum ActionType;
        [Immediate()]
        public IfcActionSourceTypeEnum ActionSource;
        [Immediate()]
        public IfcRatioMeasure Coefficient;
        [Immediate()]
        public IfcLabel Purpose;
        /// <summary>
        /// Inverse relation kept in memory only; WriteToP21 does not emit it, so filling or
        /// clearing this list leaves the written record unchanged.
        /// </summary>
        [Inverse()]
        public List<IfcStructuralResultGroup> SourceOfResultGroup;
        /// <summary>
        /// Like SourceOfResultGroup, this is left out of the record, so it takes no position in the
        /// output.
        /// </summary>
        [Inverse()]
        public List<IfcStructuralAnalysisModel> LoadGroupFor;
        public IfcStructuralLoadGroup() {
        }
        /// <summary>
        /// Writes only the record body, from the type name to the closing parenthesis. It adds no
        /// instance label and no trailing terminator, so whatever frames the record has to come
        /// from the caller.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File) {
            // GetType returns the runtime type, so a subclass that inherits this override without
            // replacing it would write its own name followed by these ten attributes.
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            // Null marks an unset optional attribute, which Part 21 writes as "$". The null test
            // has to come before IsDerived, because that property cannot be read on a missing
            // value.
            if ((GlobalId == null)) {
                p21File.Write("$");
            }
            else {
                // IsDerived marks an attribute whose value the schema computes; Part 21 writes "*"
                // in its place instead of a value.
                if (GlobalId.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    GlobalId.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            // OwnerHistory is another entity, so it is written as a reference, "#" plus its EIN,
            // and not inline; an EIN of 5 gives "#5".
            if ((OwnerHistory == null)) {
                p21File.Write("$");
            }
            else {
                if (OwnerHistory.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    p21File.Write(string.Concat("#", OwnerHistory.EIN.ToString()));
                }
            }
            p21File.Write(",");
            if ((Name == null)) {
                p21File.Write("$");
            }
            else {
                if (Name.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    Name.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((Description == null)) {
                p21File.Write("$");
            }
            else {
                if (Description.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    Description.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((ObjectType == null)) {
                p21File.Write("$");
            }
            else {
                if (ObjectType.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    ObjectType.WriteToP21(p21File);
                }
            }
            // The class's own attributes begin here, after the five inherited ones. They must stay
            // in this order because a Part 21 record is read by position.
            p21File.Write(",");
            if ((PredefinedType == null)) {
                p21File.Write("$");
            }
            else {
                if (PredefinedType.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    PredefinedType.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((ActionType == null)) {
                p21File.Write("$");
            }
            else {
                if (ActionType.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    ActionType.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((ActionSource == null)) {
                p21File.Write("$");
            }
            else {
                if (ActionSource.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    ActionSource.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            // Coefficient is a measure value, so it writes its own text inline and is not turned
            // into a reference.
            if ((Coefficient == null)) {
                p21File.Write("$");
            }
            else {
                if (Coefficient.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    Coefficient.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((Purpose == null)) {
                p21File.Write("$");
            }
            else {
                if (Purpose.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    Purpose.WriteToP21(p21File);
                }
            }
            // The closing parenthesis follows the last attribute with no trailing comma, so a new
            // attribute needs its own comma write placed before its block.
            p21File.Write(")");
        }
    }
    /// <summary>
    /// Result group entity whose record holds the five inherited group attributes and then
    /// TheoryType, ResultForLoadGroup and IsLinear, eight positions in all.
    /// </summary>
    public class IfcStructuralResultGroup : IfcGroup {
        [Immediate()]
        public IfcAnalysisTheoryTypeEnum TheoryType;
        /// <summary>
        /// Entity-valued field, written as a reference to the load group's EIN and not as a nested
        /// record.
        /// </summary>
        [Immediate()]
        public IfcStructuralLoadGroup ResultForLoadGroup;
        [Immediate()]
        public BOOLEAN IsLinear;
        /// <summary>
        /// Inverse relation that WriteToP21 never writes.
        /// </summary>
        [Inverse()]
        public List<IfcStructuralAnalysisModel> ResultGroupFor;
        public IfcStructuralResultGroup() {
        }
        /// <summary>
        /// Uses the same pattern as the load group writer; only the last three attribute blocks
        /// differ.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File) {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if ((GlobalId == null)) {
                p21File.Write("$");
            }
            else {
                if (GlobalId.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    GlobalId.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((OwnerHistory == null)) {
                p21File.Write("$");
            }
            else {
                if (OwnerHistory.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    p21File.Write(string.Concat("#", OwnerHistory.EIN.ToString()));
                }
            }
            p21File.Write(",");
            if ((Name == null)) {
                p21File.Write("$");
            }
            else {
                if (Name.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    Name.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((Description == null)) {
                p21File.Write("$");
            }
            else {
                if (Description.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    Description.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((ObjectType == null)) {
                p21File.Write("$");
            }
            else {
                if (ObjectType.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    ObjectType.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((TheoryType == null)) {
                p21File.Write("$");
            }
            else {
                if (TheoryType.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    TheoryType.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            // With a load group whose EIN is 42, this block writes "#42"; a null group writes "$"
            // and a derived one writes "*".
            if ((ResultForLoadGroup == null)) {
                p21File.Write("$");
            }
            else {
                if (ResultForLoadGroup.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    p21File.Write(string.Concat("#", ResultForLoadGroup.EIN.ToString()));
                }
            }
            p21File.Write(",");
            // IsLinear writes itself inline, so its text comes from the BOOLEAN value's own
            // writer.
            if ((IsLinear == null)) {
                p21File.Write("$");
            }
            else {
                if (IsLinear.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    IsLinear.WriteToP21(p21File);
                }
            }
            // The record ends after IsLinear, the eighth attribute.
            p21File.Write(")");
        }
    }
    /// <summary>
    /// Zone entity with no attributes of its own, so its record is exactly the five inherited group
    /// attributes.
    /// </summary>
    public class IfcZone : IfcGroup {
        public IfcZone() {
        }
        /// <summary>
        /// Differs from the group writers above only in the type name it writes; a zone with every
        /// attribute null comes out as IFCZONE($,$,$,$,$).
        /// </summary>
        public override void WriteToP21(StreamWriter p21File) {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if ((GlobalId == null)) {
                p21File.Write("$");
            }
            else {
                if (GlobalId.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    GlobalId.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((OwnerHistory == null)) {
                p21File.Write("$");
            }
            else {
                if (OwnerHistory.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    // As in the other groups, OwnerHistory is the only entity reference among the
                    // inherited attributes; the other four write inline.
                    p21File.Write(string.Concat("#", OwnerHistory.EIN.ToString()));
                }
            }
            p21File.Write(",");
            if ((Name == null)) {
                p21File.Write("$");
            }
            else {
                if (Name.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    Name.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((Description == null)) {
                p21File.Write("$");
            }
            else {
                if (Description.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    Description.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((ObjectType == null)) {
                p21File.Write("$");
            }
            else {
                if (ObjectType.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    ObjectType.WriteToP21(p21File);
                }
            }
            p21File.Write(")");
        }
    }
    /// <summary>
    /// Half-space solid bounded by a polygon. Its record has two inherited attributes, BaseSurface
    /// and AgreementFlag, followed by Position and PolygonalBoundary.
    /// </summary>
    public class IfcPolygonalBoundedHalfSpace : IfcHalfSpaceSolid {
        [Immediate()]
        public IfcAxis2Placement3D Position;
        [Immediate()]
        public IfcBoundedCurve PolygonalBoundary;
        public IfcPolygonalBoundedHalfSpace() {
        }
        /// <summary>
        /// Three of the four attributes are entity references. With BaseSurface EIN 12,
        /// AgreementFlag null, Position EIN 7 and a derived PolygonalBoundary, the output is
        /// IFCPOLYGONALBOUNDEDHALFSPACE(#12,$,#7,*).
        /// </summary>
        public override void WriteToP21(StreamWriter p21File) {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if ((BaseSurface == null)) {
                p21File.Write("$");
            }
            else {
                if (BaseSurface.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    p21File.Write(string.Concat("#", BaseSurface.EIN.ToString()));
                }
            }
            p21File.Write(",");
            // AgreementFlag is the only attribute here written inline through its own writer; its
            // neighbours are references.
            if ((AgreementFlag == null)) {
                p21File.Write("$");
            }
            else {
                if (AgreementFlag.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    AgreementFlag.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((Position == null)) {
                p21File.Write("$");
            }
            else {
                if (Position.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    p21File.Write(string.Concat("#", Position.EIN.ToString()));
                }
            }
            p21File.Write(",");
            if ((PolygonalBoundary == null)) {
                p21File.Write("$");
            }
            else {
                if (PolygonalBoundary.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    // The boundary curve is written as a reference, so the curve instance has to
                    // be written under that EIN elsewhere in the same output for the link to
                    // resolve.
                    p21File.Write(string.Concat("#", PolygonalBoundary.EIN.ToString()));
                }
            }
            p21File.Write(")");
        }
    }
    /// <summary>
    /// Material property set with one inherited attribute, the Material reference, followed by five
    /// measure values, six positions in all.
    /// </summary>
    public class IfcHygroscopicMaterialProperties : IfcMaterialProperties {
        [Immediate()]
        public IfcPositiveRatioMeasure UpperVaporResistanceFactor;
        [Immediate()]
        public IfcPositiveRatioMeasure LowerVaporResistanceFactor;
        [Immediate()]
        public IfcIsothermalMoistureCapacityMeasure IsothermalMoistureCapacity;
        [Immediate()]
        public IfcVaporPermeabilityMeasure VaporPermeability;
        [Immediate()]
        public IfcMoistureDiffusivityMeasure MoistureDiffusivity;
        public IfcHygroscopicMaterialProperties() {
        }
        /// <summary>
        /// Material is written first as "#" plus its EIN. Each of the five measures after it
        /// becomes "$", "*" or the measure's own text. With Material EIN 3 and only
        /// VaporPermeability set, the record reads (#3,$,$,$, then the permeability's text, then
        /// ,$) after the type name.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File) {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if ((Material == null)) {
                p21File.Write("$");
            }
            else {
                if (Material.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    p21File.Write(string.Concat("#", Material.EIN.ToString()));
                }
            }
            p21File.Write(",");
            // Both vapour resistance factors are written by the positive-ratio measure's own
            // writer; this code does not check their range.
            if ((UpperVaporResistanceFactor == null)) {
                p21File.Write("$");
            }
            else {
                if (UpperVaporResistanceFactor.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    UpperVaporResistanceFactor.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((LowerVaporResistanceFactor == null)) {
                p21File.Write("$");
            }
            else {
                if (LowerVaporResistanceFactor.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    LowerVaporResistanceFactor.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((IsothermalMoistureCapacity == null)) {
                p21File.Write("$");
            }
            else {
                if (IsothermalMoistureCapacity.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    IsothermalMoistureCapacity.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((VaporPermeability == null)) {
                p21File.Write("$");
            }
            else {
                if (VaporPermeability.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    VaporPermeability.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((MoistureDiffusivity == null)) {
                p21File.Write("$");
            }
            else {
                if (MoistureDiffusivity.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    MoistureDiffusivity.WriteToP21(p21File);
                }
            }
            p21File.Write(")");
        }
    }
    /// <summary>
    /// Texture entity. The inherited RepeatS, RepeatT, TextureType and TextureTransform come first,
    /// then UrlReference as the fifth position.
    /// </summary>
    public class IfcImageTexture : IfcSurfaceTexture {
        [Immediate()]
        public IfcIdentifier UrlReference;
        public IfcImageTexture() {
        }
        public override void WriteToP21(StreamWriter p21File) {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if ((RepeatS == null)) {
                p21File.Write("$");
            }
            else {
                if (RepeatS.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    RepeatS.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((RepeatT == null)) {
                p21File.Write("$");
            }
            else {
                if (RepeatT.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    RepeatT.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((TextureType == null)) {
                p21File.Write("$");
            }
            else {
                if (TextureType.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    TextureType.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            // TextureTransform is the only entity-valued attribute in this record, so it alone is
            // written as "#" plus an EIN; the other four write inline.
            if ((TextureTransform == null)) {
                p21File.Write("$");
            }
            else {
                if (TextureTransform.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    p21File.Write(string.Concat("#", TextureTransform.EIN.ToString()));
                }
            }
            p21File.Write(",");
            // UrlReference is an identifier value that writes itself inline, so its quoting and
            // escaping come from that writer.
            if ((UrlReference == null)) {
                p21File.Write("$");
            }
            else {
                if (UrlReference.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    UrlReference.WriteToP21(p21File);
                }
            }
            p21File.Write(")");
        }
    }
    /// <summary>
    /// Time series whose samples each carry their own timestamp. Its record is the eight inherited
    /// time-series attributes followed by the Values list as the ninth position.
    /// </summary>
    public class IfcIrregularTimeSeries : IfcTimeSeries {
        /// <summary>
        /// Each element is its own instance; how the elements appear in the list output is decided
        /// by the list writer.
        /// </summary>
        [Immediate()]
        public List<IfcIrregularTimeSeriesValue> Values;
        public IfcIrregularTimeSeries() {
        }
        /// <summary>
        /// Repeats the base class's eight attribute blocks instead of calling base.WriteToP21. The
        /// base writes its own type name and closing parenthesis, so it cannot be reused to append
        /// Values inside the same record.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File) {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if ((Name == null)) {
                p21File.Write("$");
            }
            else {
                if (Name.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    Name.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((Description == null)) {
                p21File.Write("$");
            }
            else {
                if (Description.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    Description.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            // StartTime is a select type. The null and derived tests look at the wrapped Value,
            // while the select as a whole writes the output, so the StartTime object itself must
            // be non-null or reading Value throws.
            if ((StartTime.Value == null)) {
                p21File.Write("$");
            }
            else {
                if (StartTime.Value.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    StartTime.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((EndTime.Value == null)) {
                p21File.Write("$");
            }
            else {
                if (EndTime.Value.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    EndTime.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((TimeSeriesDataType == null)) {
                p21File.Write("$");
            }
            else {
                if (TimeSeriesDataType.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    TimeSeriesDataType.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((DataOrigin == null)) {
                p21File.Write("$");
            }
            else {
                if (DataOrigin.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    DataOrigin.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((UserDefinedDataOrigin == null)) {
                p21File.Write("$");
            }
            else {
                if (UserDefinedDataOrigin.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    UserDefinedDataOrigin.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            // Unit is also a select and follows the same rule: the Value is tested, and the whole
            // select is written.
            if ((Unit.Value == null)) {
                p21File.Write("$");
            }
            else {
                if (Unit.Value.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    Unit.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            // Values gets no "$" or "*" check; the list's writer produces the whole aggregate in
            // this position.
            Values.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
    /// <summary>
    /// Base time series entity with eight written attributes; DocumentedBy is an inverse relation
    /// and is not written.
    /// </summary>
    public class IfcTimeSeries : P21Instance {
        [Immediate()]
        public IfcLabel Name;
        [Immediate()]
        public IfcText Description;
        [Immediate()]
        public IfcDateTimeSelect StartTime;
        [Immediate()]
        public IfcDateTimeSelect EndTime;
        [Immediate()]
        public IfcTimeSeriesDataTypeEnum TimeSeriesDataType;
        [Immediate()]
        public IfcDataOriginEnum DataOrigin;
        [Immediate()]
        public IfcLabel UserDefinedDataOrigin;
        [Immediate()]
        public IfcUnit Unit;
        [Inverse()]
        public List<IfcTimeSeriesReferenceRelationship> DocumentedBy;
        public IfcTimeSeries() {
        }
        /// <summary>
        /// IfcIrregularTimeSeries replaces this override, so it is used only for instances whose
        /// type does not replace it, and for those the record ends after Unit.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File) {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if ((Name == null)) {
                p21File.Write("$");
            }
            else {
                if (Name.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    Name.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((Description == null)) {
                p21File.Write("$");
            }
            else {
                if (Description.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    Description.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            // The same select rule as in the subclass applies here: StartTime and EndTime must be
            // non-null objects even when their Value is unset.
            if ((StartTime.Value == null)) {
                p21File.Write("$");
            }
            else {
                if (StartTime.Value.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    StartTime.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((EndTime.Value == null)) {
                p21File.Write("$");
            }
            else {
                if (EndTime.Value.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    EndTime.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((TimeSeriesDataType == null)) {
                p21File.Write("$");
            }
            else {
                if (TimeSeriesDataType.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    TimeSeriesDataType.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((DataOrigin == null)) {
                p21File.Write("$");
            }
            else {
                if (DataOrigin.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    DataOrigin.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((UserDefinedDataOrigin == null)) {
                p21File.Write("$");
            }
            else {
                if (UserDefinedDataOrigin.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    UserDefinedDataOrigin.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            // An unset unit is a Unit select whose Value is null, which writes "$".
            if ((Unit.Value == null)) {
                p21File.Write("$");
            }
            else {
                if (Unit.Value.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    Unit.WriteToP21(p21File);
                }
            }
            p21File.Write(")");
        }
    }
    /// <summary>
    /// One sample of an irregular time series, written as a two-attribute record: a timestamp and
    /// the list of values recorded at that time.
    /// </summary>
    public class IfcIrregularTimeSeriesValue : P21Instance {
        [Immediate()]
        public IfcDateTimeSelect TimeStamp;
        [Immediate()]
        public List<IfcValue> ListValues;
        public IfcIrregularTimeSeriesValue() {
        }
        /// <summary>
        /// Writes TimeStamp under the same select rule as the time series, then hands the value
        /// list to its list writer.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File) {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            // TimeStamp must be a non-null select for the Value test to run; an unset timestamp is
            // a select whose Value is null and writes "$".
            if ((TimeStamp.Value == null)) {
                p21File.Write("$");
            }
            else {
                if (TimeStamp.Value.IsDerived) {
                    p21File.Write("*");
                }
                else {
                    TimeStamp.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            // ListValues goes straight to the list writer with no null or derived check, so this
            // position is always filled by that writer.
            ListValues.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}
