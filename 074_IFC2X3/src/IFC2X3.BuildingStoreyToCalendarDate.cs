/*
 * Serializes a set of IFC2X3 entities into STEP Part 21 instance text, one entity per WriteToP21
 * call. Each class adds attribute fields to a base class. Each override writes the entity's full
 * attribute list: inherited fields first, in the base class order, then the class's own fields. It
 * writes these blocks itself and does not call the base method. Every call writes the upper-cased
 * runtime type name, "(", comma-separated values and ")", but no instance number, semicolon or
 * line break, so the caller frames each record. A field becomes "$" when null, "*" when derived,
 * "#" plus the EIN for a reference to another instance, or the value's own WriteToP21 text
 * otherwise.
 */
using System;
using System.IO;

using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Storey entity: the inherited spatial-structure attributes followed by Elevation, which makes
    /// ten positional fields in its record.
    /// </summary>
    public class IfcBuildingStorey : IfcSpatialStructureElement
    {
        
        /// <summary>
        /// Elevation takes the tenth and last position in the record, after CompositionType.
        /// </summary>
        [ImmediateAttribute]
        public IfcLengthMeasure Elevation;
        /// <summary>
        /// The constructor assigns nothing, so Elevation starts null and is written as "$" until it
        /// is set.
        /// </summary>
        public IfcBuildingStorey()
        { }
        /// <summary>
        /// Fields are written strictly in positional order, and the comma between blocks is
        /// unconditional. A null field therefore still takes its slot, and a reader that parses by
        /// position sees ten fields. Reordering or dropping a block shifts every later value into
        /// the wrong slot.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            // GetType() gives the runtime type, so an instance of a subclass that reaches this
            // method writes its own name followed by only these ten fields.
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            // The else binds to the inner if. A null field gives "$". A non-null derived field
            // gives "*" and its contents are never written. Any other value writes itself.
            if (GlobalId == null)
                p21File.Write("$");
            else
                if (GlobalId.IsDerived)
                    p21File.Write("*");
            else
                GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            // OwnerHistory refers to another instance, so only its entity number is written: an
            // EIN of 42 gives "#42". The referenced instance is serialized elsewhere under that
            // number.
            if (OwnerHistory == null)
                p21File.Write("$");
            else
                if (OwnerHistory.IsDerived)
                    p21File.Write("*");
            else
                p21File.Write("#" + OwnerHistory.EIN.ToString());
            p21File.Write(",");
            if (Name == null)
                p21File.Write("$");
            else
                if (Name.IsDerived)
                    p21File.Write("*");
            else
                Name.WriteToP21(p21File);
            p21File.Write(",");
            if (Description == null)
                p21File.Write("$");
            else
                if (Description.IsDerived)
                    p21File.Write("*");
            else
                Description.WriteToP21(p21File);
            p21File.Write(",");
            if (ObjectType == null)
                p21File.Write("$");
            else
                if (ObjectType.IsDerived)
                    p21File.Write("*");
            else
                ObjectType.WriteToP21(p21File);
            p21File.Write(",");
            // ObjectPlacement and, in the next block, Representation are also references, written
            // as "#" plus EIN rather than inline.
            if (ObjectPlacement == null)
                p21File.Write("$");
            else
                if (ObjectPlacement.IsDerived)
                    p21File.Write("*");
            else
                p21File.Write("#" + ObjectPlacement.EIN.ToString());
            p21File.Write(",");
            if (Representation == null)
                p21File.Write("$");
            else
                if (Representation.IsDerived)
                    p21File.Write("*");
            else
                p21File.Write("#" + Representation.EIN.ToString());
            p21File.Write(",");
            if (LongName == null)
                p21File.Write("$");
            else
                if (LongName.IsDerived)
                    p21File.Write("*");
            else
                LongName.WriteToP21(p21File);
            p21File.Write(",");
            if (CompositionType == null)
                p21File.Write("$");
            else
                if (CompositionType.IsDerived)
                    p21File.Write("*");
            else
                CompositionType.WriteToP21(p21File);
            p21File.Write(",");
            // Elevation is the one field this class adds, and it comes right before the closing
            // parenthesis.
            if (Elevation == null)
                p21File.Write("$");
            else
                if (Elevation.IsDerived)
                    p21File.Write("*");
            else
                Elevation.WriteToP21(p21File);
            // Only ")" is written. The ";" and line break that end a Part 21 record are left to
            // the caller.
            p21File.Write(")");
        }
    };
    /// <summary>
    /// C-shaped profile: the three IfcParameterizedProfileDef fields followed by six dimension
    /// fields, nine positions in all.
    /// </summary>
    public class IfcCShapeProfileDef : IfcParameterizedProfileDef
    {
        
        
        /// <summary>
        /// All six added fields are IfcPositiveLengthMeasure values written through their own
        /// WriteToP21, so number formatting is decided by that type, not here.
        /// </summary>
        [ImmediateAttribute]
        public IfcPositiveLengthMeasure Depth;
        
        [ImmediateAttribute]
        public IfcPositiveLengthMeasure Width;
        
        [ImmediateAttribute]
        public IfcPositiveLengthMeasure WallThickness;
        
        [ImmediateAttribute]
        public IfcPositiveLengthMeasure Girth;
        
        [ImmediateAttribute]
        public IfcPositiveLengthMeasure InternalFilletRadius;
        
        [ImmediateAttribute]
        public IfcPositiveLengthMeasure CentreOfGravityInX;
        public IfcCShapeProfileDef()
        { }
        /// <summary>
        /// Calling the parent's WriteToP21 here would write the name and ")" before these fields
        /// could be added. The three parent blocks are therefore repeated, and a change to them
        /// must be made in both classes.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (ProfileType == null)
                p21File.Write("$");
            else
                if (ProfileType.IsDerived)
                    p21File.Write("*");
            else
                ProfileType.WriteToP21(p21File);
            p21File.Write(",");
            if (ProfileName == null)
                p21File.Write("$");
            else
                if (ProfileName.IsDerived)
                    p21File.Write("*");
            else
                ProfileName.WriteToP21(p21File);
            p21File.Write(",");
            // Position is a reference, written as "#" plus its EIN; with EIN 7 this slot reads
            // "#7".
            if (Position == null)
                p21File.Write("$");
            else
                if (Position.IsDerived)
                    p21File.Write("*");
            else
                p21File.Write("#" + Position.EIN.ToString());
            p21File.Write(",");
            // The six dimension fields follow in declared order: Depth, Width, WallThickness,
            // Girth, InternalFilletRadius and CentreOfGravityInX, in positions four to nine.
            if (Depth == null)
                p21File.Write("$");
            else
                if (Depth.IsDerived)
                    p21File.Write("*");
            else
                Depth.WriteToP21(p21File);
            p21File.Write(",");
            if (Width == null)
                p21File.Write("$");
            else
                if (Width.IsDerived)
                    p21File.Write("*");
            else
                Width.WriteToP21(p21File);
            p21File.Write(",");
            if (WallThickness == null)
                p21File.Write("$");
            else
                if (WallThickness.IsDerived)
                    p21File.Write("*");
            else
                WallThickness.WriteToP21(p21File);
            p21File.Write(",");
            if (Girth == null)
                p21File.Write("$");
            else
                if (Girth.IsDerived)
                    p21File.Write("*");
            else
                Girth.WriteToP21(p21File);
            p21File.Write(",");
            if (InternalFilletRadius == null)
                p21File.Write("$");
            else
                if (InternalFilletRadius.IsDerived)
                    p21File.Write("*");
            else
                InternalFilletRadius.WriteToP21(p21File);
            p21File.Write(",");
            if (CentreOfGravityInX == null)
                p21File.Write("$");
            else
                if (CentreOfGravityInX.IsDerived)
                    p21File.Write("*");
            else
                CentreOfGravityInX.WriteToP21(p21File);
            // Only ")" closes the nine-field record; framing is again up to the caller.
            p21File.Write(")");
        }
    };
    /// <summary>
    /// Parent of IfcCShapeProfileDef here. Its own record holds three fields: ProfileType,
    /// ProfileName and Position.
    /// </summary>
    public class IfcParameterizedProfileDef : IfcProfileDef
    {
        
        [ImmediateAttribute]
        public IfcAxis2Placement2D Position;
        /// <summary>
        /// Position is declared without an initializer, so it starts null and serializes as "$".
        /// </summary>
        public IfcParameterizedProfileDef()
        { }
        /// <summary>
        /// The name comes from the runtime type. A derived profile without its own override would
        /// write its own name followed by only these three fields. IfcCShapeProfileDef overrides
        /// the method to append its six.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (ProfileType == null)
                p21File.Write("$");
            else
                if (ProfileType.IsDerived)
                    p21File.Write("*");
            else
                ProfileType.WriteToP21(p21File);
            p21File.Write(",");
            if (ProfileName == null)
                p21File.Write("$");
            else
                if (ProfileName.IsDerived)
                    p21File.Write("*");
            else
                ProfileName.WriteToP21(p21File);
            p21File.Write(",");
            // Position is the only reference field of the three, so it is the only one written as
            // "#" plus EIN.
            if (Position == null)
                p21File.Write("$");
            else
                if (Position.IsDerived)
                    p21File.Write("*");
            else
                p21File.Write("#" + Position.EIN.ToString());
            p21File.Write(")");
        }
    };
    /// <summary>
    /// Cable carrier fitting type: the nine fields written by IfcFlowFittingType followed by
    /// PredefinedType, ten positions in all.
    /// </summary>
    public class IfcCableCarrierFittingType : IfcFlowFittingType
    {
        
        /// <summary>
        /// PredefinedType is compared with null and has IsDerived, so it is a reference type here;
        /// an unset value writes "$".
        /// </summary>
        [ImmediateAttribute]
        public IfcCableCarrierFittingTypeEnum PredefinedType;
        public IfcCableCarrierFittingType()
        { }
        /// <summary>
        /// Apart from the leading name and the added last block, this output matches
        /// IfcFlowFittingType's.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (GlobalId == null)
                p21File.Write("$");
            else
                if (GlobalId.IsDerived)
                    p21File.Write("*");
            else
                GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            if (OwnerHistory == null)
                p21File.Write("$");
            else
                if (OwnerHistory.IsDerived)
                    p21File.Write("*");
            else
                p21File.Write("#" + OwnerHistory.EIN.ToString());
            p21File.Write(",");
            if (Name == null)
                p21File.Write("$");
            else
                if (Name.IsDerived)
                    p21File.Write("*");
            else
                Name.WriteToP21(p21File);
            p21File.Write(",");
            if (Description == null)
                p21File.Write("$");
            else
                if (Description.IsDerived)
                    p21File.Write("*");
            else
                Description.WriteToP21(p21File);
            p21File.Write(",");
            if (ApplicableOccurrence == null)
                p21File.Write("$");
            else
                if (ApplicableOccurrence.IsDerived)
                    p21File.Write("*");
            else
                ApplicableOccurrence.WriteToP21(p21File);
            p21File.Write(",");
            // HasPropertySets and RepresentationMaps are written with no null or derived check.
            // Both must be set before this call; otherwise a NullReferenceException is thrown
            // after part of the record has already gone to the stream. How an empty collection
            // appears is decided by the collection's own WriteToP21.
            HasPropertySets.WriteToP21(p21File);
            p21File.Write(",");
            RepresentationMaps.WriteToP21(p21File);
            p21File.Write(",");
            if (Tag == null)
                p21File.Write("$");
            else
                if (Tag.IsDerived)
                    p21File.Write("*");
            else
                Tag.WriteToP21(p21File);
            p21File.Write(",");
            if (ElementType == null)
                p21File.Write("$");
            else
                if (ElementType.IsDerived)
                    p21File.Write("*");
            else
                ElementType.WriteToP21(p21File);
            p21File.Write(",");
            // PredefinedType fills the tenth slot through the enum value's own WriteToP21.
            if (PredefinedType == null)
                p21File.Write("$");
            else
                if (PredefinedType.IsDerived)
                    p21File.Write("*");
            else
                PredefinedType.WriteToP21(p21File);
            p21File.Write(")");
        }
    };
    /// <summary>
    /// Intermediate type that adds no fields. Its record is just the nine inherited attributes.
    /// </summary>
    public class IfcFlowFittingType : IfcDistributionFlowElementType
    {
        public IfcFlowFittingType()
        { }
        /// <summary>
        /// These nine blocks are repeated in every subclass override shown here, so a change to a
        /// shared block must be made in each copy.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (GlobalId == null)
                p21File.Write("$");
            else
                if (GlobalId.IsDerived)
                    p21File.Write("*");
            else
                GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            if (OwnerHistory == null)
                p21File.Write("$");
            else
                if (OwnerHistory.IsDerived)
                    p21File.Write("*");
            else
                p21File.Write("#" + OwnerHistory.EIN.ToString());
            p21File.Write(",");
            if (Name == null)
                p21File.Write("$");
            else
                if (Name.IsDerived)
                    p21File.Write("*");
            else
                Name.WriteToP21(p21File);
            p21File.Write(",");
            if (Description == null)
                p21File.Write("$");
            else
                if (Description.IsDerived)
                    p21File.Write("*");
            else
                Description.WriteToP21(p21File);
            p21File.Write(",");
            if (ApplicableOccurrence == null)
                p21File.Write("$");
            else
                if (ApplicableOccurrence.IsDerived)
                    p21File.Write("*");
            else
                ApplicableOccurrence.WriteToP21(p21File);
            p21File.Write(",");
            // The same precondition applies here: both collections must be non-null before the
            // call.
            HasPropertySets.WriteToP21(p21File);
            p21File.Write(",");
            RepresentationMaps.WriteToP21(p21File);
            p21File.Write(",");
            if (Tag == null)
                p21File.Write("$");
            else
                if (Tag.IsDerived)
                    p21File.Write("*");
            else
                Tag.WriteToP21(p21File);
            p21File.Write(",");
            if (ElementType == null)
                p21File.Write("$");
            else
                if (ElementType.IsDerived)
                    p21File.Write("*");
            else
                ElementType.WriteToP21(p21File);
            p21File.Write(")");
        }
    };
    /// <summary>
    /// Cable carrier segment type: the same ten-position layout as the fitting type, but it derives
    /// from IfcFlowSegmentType and holds its own enum type.
    /// </summary>
    public class IfcCableCarrierSegmentType : IfcFlowSegmentType
    {
        
        [ImmediateAttribute]
        public IfcCableCarrierSegmentTypeEnum PredefinedType;
        public IfcCableCarrierSegmentType()
        { }
        /// <summary>
        /// The output differs from IfcCableCarrierFittingType's only in the leading name and in the
        /// enum written in the last slot.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (GlobalId == null)
                p21File.Write("$");
            else
                if (GlobalId.IsDerived)
                    p21File.Write("*");
            else
                GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            if (OwnerHistory == null)
                p21File.Write("$");
            else
                if (OwnerHistory.IsDerived)
                    p21File.Write("*");
            else
                p21File.Write("#" + OwnerHistory.EIN.ToString());
            p21File.Write(",");
            if (Name == null)
                p21File.Write("$");
            else
                if (Name.IsDerived)
                    p21File.Write("*");
            else
                Name.WriteToP21(p21File);
            p21File.Write(",");
            if (Description == null)
                p21File.Write("$");
            else
                if (Description.IsDerived)
                    p21File.Write("*");
            else
                Description.WriteToP21(p21File);
            p21File.Write(",");
            if (ApplicableOccurrence == null)
                p21File.Write("$");
            else
                if (ApplicableOccurrence.IsDerived)
                    p21File.Write("*");
            else
                ApplicableOccurrence.WriteToP21(p21File);
            p21File.Write(",");
            // Both collections are written unguarded, as in the other type overrides.
            HasPropertySets.WriteToP21(p21File);
            p21File.Write(",");
            RepresentationMaps.WriteToP21(p21File);
            p21File.Write(",");
            if (Tag == null)
                p21File.Write("$");
            else
                if (Tag.IsDerived)
                    p21File.Write("*");
            else
                Tag.WriteToP21(p21File);
            p21File.Write(",");
            if (ElementType == null)
                p21File.Write("$");
            else
                if (ElementType.IsDerived)
                    p21File.Write("*");
            else
                ElementType.WriteToP21(p21File);
            p21File.Write(",");
            // PredefinedType is the tenth field; null gives "$" and derived gives "*".
            if (PredefinedType == null)
                p21File.Write("$");
            else
                if (PredefinedType.IsDerived)
                    p21File.Write("*");
            else
                PredefinedType.WriteToP21(p21File);
            p21File.Write(")");
        }
    };
    /// <summary>
    /// Shared base of both segment types in this group; it adds no fields.
    /// </summary>
    public class IfcFlowSegmentType : IfcDistributionFlowElementType
    {
        public IfcFlowSegmentType()
        { }
        /// <summary>
        /// Both subclasses shown override this method, so among the types here it runs only for
        /// plain IfcFlowSegmentType instances.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (GlobalId == null)
                p21File.Write("$");
            else
                if (GlobalId.IsDerived)
                    p21File.Write("*");
            else
                GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            if (OwnerHistory == null)
                p21File.Write("$");
            else
                if (OwnerHistory.IsDerived)
                    p21File.Write("*");
            else
                p21File.Write("#" + OwnerHistory.EIN.ToString());
            p21File.Write(",");
            if (Name == null)
                p21File.Write("$");
            else
                if (Name.IsDerived)
                    p21File.Write("*");
            else
                Name.WriteToP21(p21File);
            p21File.Write(",");
            if (Description == null)
                p21File.Write("$");
            else
                if (Description.IsDerived)
                    p21File.Write("*");
            else
                Description.WriteToP21(p21File);
            p21File.Write(",");
            if (ApplicableOccurrence == null)
                p21File.Write("$");
            else
                if (ApplicableOccurrence.IsDerived)
                    p21File.Write("*");
            else
                ApplicableOccurrence.WriteToP21(p21File);
            p21File.Write(",");
            // Both collection fields must be set before this call, since they are written with no
            // "$" or "*" fallback.
            HasPropertySets.WriteToP21(p21File);
            p21File.Write(",");
            RepresentationMaps.WriteToP21(p21File);
            p21File.Write(",");
            if (Tag == null)
                p21File.Write("$");
            else
                if (Tag.IsDerived)
                    p21File.Write("*");
            else
                Tag.WriteToP21(p21File);
            p21File.Write(",");
            if (ElementType == null)
                p21File.Write("$");
            else
                if (ElementType.IsDerived)
                    p21File.Write("*");
            else
                ElementType.WriteToP21(p21File);
            p21File.Write(")");
        }
    };
    /// <summary>
    /// Cable segment type: the same ten-position layout as IfcCableCarrierSegmentType, with
    /// IfcCableSegmentTypeEnum in the last slot.
    /// </summary>
    public class IfcCableSegmentType : IfcFlowSegmentType
    {
        
        
        [ImmediateAttribute]
        public IfcCableSegmentTypeEnum PredefinedType;
        public IfcCableSegmentType()
        { }
        /// <summary>
        /// The record differs from IfcCableCarrierSegmentType's only in the name and in the enum
        /// type of the last field.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (GlobalId == null)
                p21File.Write("$");
            else
                if (GlobalId.IsDerived)
                    p21File.Write("*");
            else
                GlobalId.WriteToP21(p21File);
            p21File.Write(",");
            if (OwnerHistory == null)
                p21File.Write("$");
            else
                if (OwnerHistory.IsDerived)
                    p21File.Write("*");
            else
                p21File.Write("#" + OwnerHistory.EIN.ToString());
            p21File.Write(",");
            if (Name == null)
                p21File.Write("$");
            else
                if (Name.IsDerived)
                    p21File.Write("*");
            else
                Name.WriteToP21(p21File);
            p21File.Write(",");
            if (Description == null)
                p21File.Write("$");
            else
                if (Description.IsDerived)
                    p21File.Write("*");
            else
                Description.WriteToP21(p21File);
            p21File.Write(",");
            if (ApplicableOccurrence == null)
                p21File.Write("$");
            else
                if (ApplicableOccurrence.IsDerived)
                    p21File.Write("*");
            else
                ApplicableOccurrence.WriteToP21(p21File);
            p21File.Write(",");
            // The same unguarded collection writes as in the sibling types; both fields must be
            // non-null first.
            HasPropertySets.WriteToP21(p21File);
            p21File.Write(",");
            RepresentationMaps.WriteToP21(p21File);
            p21File.Write(",");
            if (Tag == null)
                p21File.Write("$");
            else
                if (Tag.IsDerived)
                    p21File.Write("*");
            else
                Tag.WriteToP21(p21File);
            p21File.Write(",");
            if (ElementType == null)
                p21File.Write("$");
            else
                if (ElementType.IsDerived)
                    p21File.Write("*");
            else
                ElementType.WriteToP21(p21File);
            p21File.Write(",");
            // PredefinedType is the only field this class adds, written last and before ")".
            if (PredefinedType == null)
                p21File.Write("$");
            else
                if (PredefinedType.IsDerived)
                    p21File.Write("*");
            else
                PredefinedType.WriteToP21(p21File);
            p21File.Write(")");
        }
    };
    /// <summary>
    /// Calendar date entity deriving directly from P21Instance. Its record holds exactly three
    /// fields and no inherited attributes.
    /// </summary>
    public class IfcCalendarDate : P21Instance
    {
        
        /// <summary>
        /// Day, month and year are written in that order. With the day set, the month null and the
        /// year derived, the record is "IFCCALENDARDATE(d,$,*)", where d is the day value's own
        /// text.
        /// </summary>
        [ImmediateAttribute]
        public IfcDayInMonthNumber DayComponent;
        
        [ImmediateAttribute]
        public IfcMonthInYearNumber MonthComponent;
        
        [ImmediateAttribute]
        public IfcYearNumber YearComponent;
        public IfcCalendarDate()
        { }
        /// <summary>
        /// No field here is a reference, so every non-null, non-derived value is written inline
        /// through its own WriteToP21 and never as "#" plus EIN.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (DayComponent == null)
                p21File.Write("$");
            else
                if (DayComponent.IsDerived)
                    p21File.Write("*");
            else
                DayComponent.WriteToP21(p21File);
            p21File.Write(",");
            if (MonthComponent == null)
                p21File.Write("$");
            else
                if (MonthComponent.IsDerived)
                    p21File.Write("*");
            else
                MonthComponent.WriteToP21(p21File);
            p21File.Write(",");
            // Year takes the third and last slot; null gives "$" and derived gives "*".
            if (YearComponent == null)
                p21File.Write("$");
            else
                if (YearComponent.IsDerived)
                    p21File.Write("*");
            else
                YearComponent.WriteToP21(p21File);
            // Only ")" is written, closing the three-field record; the caller adds the record
            // terminator.
            p21File.Write(")");
        }
    };
}
