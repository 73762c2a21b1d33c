using EbInstanceModel;
using System;
using System.IO;
using System.Linq;

namespace IFC2X3
{
    /// <remarks>
    /// <para />Interface <see cref="IfcLShapeProfileDef"/> is a parameterized profile with the following defined parameters – referring to figure below:
    /// <list type="number">
    /// <item><param name="depth">
    /// <see cref="Depth"/> defines the height of the leg (direction H) measured along the y axis,
    /// <para><img src="LShapeProfileDef-Depth.gif" /></para></param></item>
    /// <item><param name="width">
    /// <see cref="Width"/> defines the width of the leg (direction W) measured along the x axis,
    /// <para><img src="LShapeProfileDef-Width.gif" /></para></param></item>
    /// <item><param name="thickness">
    /// <see cref="Thickness"/> defines the thickness of the wall,
    /// <para><img src="LShapeProfileDef-Thickness.gif" /></para></param></item>
    /// <item><param name="filletRadius">
    /// <see cref="FilletRadius"/> defines the radius of the transition arc at the inner corner between the two legs of the profile,
    /// <para><img src="LShapeProfileDef-FilletRadius.gif" /></para></param></item>
    /// <item><param name="edgeRadius">
    /// <see cref="EdgeRadius"/> defines the radius of the round edges of both legs,
    /// <para><img src="LShapeProfileDef-EdgeRadius.gif" /></para></param></item>
    /// <item><param name="legSlope">
    /// <see cref="LegSlope"/> defines the edge angle of both legs of the L to the corresponding axis. Its value is positive if clockwise, 
    /// and negative if counterclockwise. Valid values are >= 0 , < 90 DEG.
    /// <para><img src="LShapeProfileDef-LegSlope.gif" /></para></param></item>
    /// </list>
    /// <para />The result of the Boolean difference of outer profile and inner profile (the void) gives the profile area.
    /// <para /><img src="StepLShapeProfileDef.gif" />
    /// <para /><para /><strong>Formal Propositions:</strong>
    /// <list type="number">
    /// <item><term>CorrectLimits</term><description>
    /// The value of the attribute <see cref="Thickness"/> shall be less than the value of the attribute <see cref="Width"/>: <c>Thickness &lt; Width</c>
    /// <para /> The value of the attribute <see cref="Thickness"/> shall be less than the value of the attribute <see cref="Depth"/>: <c>Thickness &lt; Depth</c>
    /// <para /> The value of the attribute <see cref="EdgeRadius"/>, if exists, shall be greater or equal to 0: <c>EdgeRadius &gt;= 0.</c>
    /// <para /> The value of the attribute <see cref="FilletRadius"/>, if exists, shall be greater or equal to 0: <c>FilletRadius &gt;= 0.</c>
    /// <para /> The value of the attribute <see cref="Depth"/> shall be greater than 0: <c>Depth &gt; 0.</c>
    /// <para /> The value of the attribute <see cref="Width"/> shall be greater than 0: <c>Width &gt; 0.</c>
    /// <para /> The value of the attribute <see cref="Thickness"/> shall be greater than 0: <c>Thickness &gt; 0.</c>
    /// </description></item>
    /// </list>
    ///<para /> <strong>IFC2x Edition 3 Change:</strong> This entity has been renamed from IfcAngleProfileDef in IFC2x.
    /// </remarks>
    public class IfcLShapeProfileDef : IfcParameterizedProfileDef // ENTITY
    {
        /// <summary>Inherited <see cref="IfcProfileDef.ProfileType"/> shall be AREA.</summary>
        /// <remarks>
        /// A positive length measure, measured along the y axis, defining the height of the L (leg H).
        /// </remarks>
        [Immediate] public IfcPositiveLengthMeasure Depth;
        /// <summary>
        /// A positive length measure, measured along the x axis, defining the wide of the L (leg W).
        /// </summary>
        [Immediate] public IfcPositiveLengthMeasure Width;
        /// <summary>
        /// A positive length measure, defining the wall thickness of the L. It shall be smaller than Depth and Width.
        /// </summary>
        [Immediate] public IfcPositiveLengthMeasure Thickness;
        /// <summary>
        /// A positive length measure, defining the fillet radius of the L
        /// </summary>
        [Immediate] public IfcPositiveLengthMeasure FilletRadius;
        /// <summary>
        /// A positive length measure, defining the round radius of the edges of L
        /// </summary>
        [Immediate] public IfcPositiveLengthMeasure EdgeRadius;
        /// <summary>
        /// A plane angle measure which, defining the angle between the end of one leg of L and corresponding axis
        /// </summary>
        [Immediate] public IfcPlaneAngleMeasure LegSlope;
        /// <summary>
        /// A positive length measure, defining the x coordinate of the position of profile's centre of gravity . Optional, if omitted, the
        /// X-CentreOfGravity is calculated, as angle profiles COG is not in the centre of the profile's bounding box.
        /// </summary>
        [Immediate] public IfcPositiveLengthMeasure CentreOfGravityInX;
        /// <summary>
        /// A positive length measure, defining the y coordinate of the position of profile's centre of gravity . Optional, if omitted, the
        /// y-CentreOfGravity is calculated, as angle profiles COG is not in the centre of the profile's bounding box.
        /// </summary>
        [Immediate] public IfcPositiveLengthMeasure CentreOfGravityInY;

        /// <summary>
        /// Parameterless constructor; every attribute starts null, so an instance written before
        /// any field is set becomes a line of "$" values only.
        /// </summary>
        public IfcLShapeProfileDef() { }

        /// <summary>
        /// Writes one STEP entity line: the upper-cased class name, then every attribute in schema
        /// order, inherited ones first, separated by commas and closed by ")". The semicolon and
        /// the "#n=" prefix are not written here.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");

            // Each attribute follows one pattern: null becomes "$", a derived value becomes "*",
            // and anything else writes its own value. Reordering these blocks shifts every
            // following attribute to the wrong position.
            if (ProfileType == null)
                p21File.Write("$");
            else if (ProfileType.IsDerived) p21File.Write("*");
            else ProfileType.WriteToP21(p21File);
            p21File.Write(",");
            if (ProfileName == null)
                p21File.Write("$");
            else if (ProfileName.IsDerived) p21File.Write("*");
            else ProfileName.WriteToP21(p21File);
            p21File.Write(",");
            // Position is an entity reference, so it is written as "#" plus its instance number
            // rather than inline; an instance numbered 12 appears as "#12".
            if (Position == null)
                p21File.Write("$");
            else if (Position.IsDerived) p21File.Write("*");
            else p21File.Write("#" + Position.EIN.ToString());
            p21File.Write(",");
            // The six shape parameters follow the three inherited attributes. Nothing here checks
            // that Thickness is below Width and Depth, so the writer emits whatever values are
            // set.
            if (Depth == null)
                p21File.Write("$");
            else if (Depth.IsDerived) p21File.Write("*");
            else Depth.WriteToP21(p21File);
            p21File.Write(",");
            if (Width == null)
                p21File.Write("$");
            else if (Width.IsDerived) p21File.Write("*");
            else Width.WriteToP21(p21File);
            p21File.Write(",");
            if (Thickness == null)
                p21File.Write("$");
            else if (Thickness.IsDerived) p21File.Write("*");
            else Thickness.WriteToP21(p21File);
            p21File.Write(",");
            if (FilletRadius == null)
                p21File.Write("$");
            else if (FilletRadius.IsDerived) p21File.Write("*");
            else FilletRadius.WriteToP21(p21File);
            p21File.Write(",");
            if (EdgeRadius == null)
                p21File.Write("$");
            else if (EdgeRadius.IsDerived) p21File.Write("*");
            else EdgeRadius.WriteToP21(p21File);
            p21File.Write(",");
            if (LegSlope == null)
                p21File.Write("$");
            else if (LegSlope.IsDerived) p21File.Write("*");
            else LegSlope.WriteToP21(p21File);
            p21File.Write(",");
            // The two centre-of-gravity attributes come last. When they are left null they are
            // written as "$", and readers are expected to calculate them.
            if (CentreOfGravityInX == null)
                p21File.Write("$");
            else if (CentreOfGravityInX.IsDerived) p21File.Write("*");
            else CentreOfGravityInX.WriteToP21(p21File);
            p21File.Write(",");
            if (CentreOfGravityInY == null)
                p21File.Write("$");
            else if (CentreOfGravityInY.IsDerived) p21File.Write("*");
            else CentreOfGravityInY.WriteToP21(p21File);
            // With all attributes null, the line reads IFCLSHAPEPROFILEDEF($,$,$,$,$,$,$,$,$,$,$):
            // eleven slots.
            p21File.Write(")");
        }
    }
}
