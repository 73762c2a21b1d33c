using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Profile properties for a rib plate plane area measure with reinforcement.Thickness is thickness of the plane area. RibHeight is the height of the ribs measured from the center of the plane area. RibWidth is the width of the ribs. RibSpacing is the spacing of the ribs. Direction is the direction of the ribs; vertical or horizontal.Currently it is not possibleto model the profile of a deck including the ribs.
    /// </summary>
    /// <remarks>
    /// <para>Definition from IAI:</para>
    /// <para>
    /// Profile properties for a rib plate plane area measure with reinforcement.Thickness is thickness of the plane area. RibHeight is the height of the ribs measured from the center of the plane area. RibWidth is the width of the ribs. RibSpacing is the spacing of the ribs. Direction is the direction of the ribs; vertical or horizontal.Currently it is not possibleto model the profile of a deck including the ribs.
    /// </para>
    /// </remarks>
    public class IfcRibPlateProfileProperties : IfcProfileProperties
    {
        /// <summary>
        /// Thickness of the plane area.
        /// </summary>
        /// <remarks>
        /// <para>Definition from IAI:</para>
        /// <para>Thickness of the plane area.</para>
        /// </remarks>
        [ImmediateAttribute()]
        public IfcPositiveLengthMeasure Thickness;


        /// <summary>
        /// Height of the ribs measured from the center of the plane area.
        /// </summary>
        /// <remarks>
        /// <para>Definition from IAI:</para>
        /// <para>Height of the ribs measured from the center of the plane area.</para>
        /// </remarks>
        [ImmediateAttribute()]
        public IfcPositiveLengthMeasure RibHeight;


        /// <summary>
        /// Width of the ribs.
        /// </summary>
        /// <remarks>
        /// <para>Definition from IAI:</para>
        /// <para>Width of the ribs.</para>
        /// </remarks>
        [ImmediateAttribute()]
        public IfcPositiveLengthMeasure RibWidth;


        /// <summary>
        /// Spacing of the ribs.
        /// </summary>
        /// <remarks>
        /// <para>Definition from IAI:</para>
        /// <para>Spacing of the ribs.</para>
        /// </remarks>
        [ImmediateAttribute()]
        public IfcPositiveLengthMeasure RibSpacing;


        /// <summary>
        /// Direction of the ribs; vertical or horizontal.
        /// </summary>
        /// <remarks>
        /// <para>Definition from IAI:</para>
        /// <para>Direction of the ribs; vertical or horizontal.</para>
        /// </remarks>
        [ImmediateAttribute()]
        public IfcRibPlateDirectionEnum Direction;

        /// <summary>Constructor for IfcRibPlateProfileProperties</summary>
        public IfcRibPlateProfileProperties()
        {
        }

        /// <summary>
        /// Attribute order is ProfileName and ProfileDefinition (inherited), then Thickness,
        /// RibHeight, RibWidth, RibSpacing and Direction. Positions must follow the schema.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            // Subclasses that do not override this method write this same seven-value list under
            // their own name.
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            //write out attributes
            if (ProfileName == null) p21File.Write("$");
            else if (ProfileName.IsDerived) p21File.Write("*");
            else { ProfileName.WriteToP21(p21File); }
            p21File.Write(",");
            // ProfileDefinition is a reference, so it is written as "#" plus its EIN, never
            // inline.
            if (ProfileDefinition == null) p21File.Write("$");
            else if (ProfileDefinition.IsDerived) p21File.Write("*");
            else { p21File.Write("#" + ProfileDefinition.EIN); }
            // Every value from here on is a positive length measure. An unset one is written as
            // "$" and is not checked to be greater than zero.
            p21File.Write(",");
            if (Thickness == null) p21File.Write("$");
            else if (Thickness.IsDerived) p21File.Write("*");
            else { Thickness.WriteToP21(p21File); }
            p21File.Write(",");
            if (RibHeight == null) p21File.Write("$");
            else if (RibHeight.IsDerived) p21File.Write("*");
            else { RibHeight.WriteToP21(p21File); }
            p21File.Write(",");
            if (RibWidth == null) p21File.Write("$");
            else if (RibWidth.IsDerived) p21File.Write("*");
            else { RibWidth.WriteToP21(p21File); }
            p21File.Write(",");
            if (RibSpacing == null) p21File.Write("$");
            else if (RibSpacing.IsDerived) p21File.Write("*");
            else { RibSpacing.WriteToP21(p21File); }
            p21File.Write(",");
            // Direction is an enum value, written through its own WriteToP21, or as "$" when it is
            // null.
            if (Direction == null) p21File.Write("$");
            else if (Direction.IsDerived) p21File.Write("*");
            else { Direction.WriteToP21(p21File); }
            // Only these seven slots are written. No inverse attributes are serialized.
            p21File.Write(")");
        }
    }
}
