using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    ///<summary>
    /// ENTITY IfcTShapeProfileDef
    /// <para>The t shape profile is a specialization of the generalized parameterized profile. Besides the inherited attribute Position the profile provides explicit parameters for the longitudinal extension of the web (Depth), the extension of the flange in the x direction (FlangeWidth), the thickness of the web (WebThickness) and the thickness of the flange (FlangeThickness), as well as the fillet parameters of the transitions between web and flange (FilletRadius), the form of the outer edges of the flange (FlangeEdgeRadius) and the web (WebEdgeRadius).</para>
    /// <para>HISTORY New Entity in IFC Release 1.0</para>
    ///</summary>
    public class IfcTShapeProfileDef : IfcParameterizedProfileDef
    {
        ///<summary>
        /// <para>Depth of the T shape along the y axis.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPositiveLengthMeasure  Depth;
        ///<summary>
        /// <para>Width of the flange along the x axis.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPositiveLengthMeasure  FlangeWidth;
        ///<summary>
        /// <para>Uniform thickness of the web.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPositiveLengthMeasure  WebThickness;
        ///<summary>
        /// <para>Uniform thickness of the flange excluding the flange edge thickness.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPositiveLengthMeasure  FlangeThickness;
        ///<summary>
        /// <para>Radius of the main fillet between web and flange.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPositiveLengthMeasure  FilletRadius;
        ///<summary>
        /// <para>Outer edge radius of the flange.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPositiveLengthMeasure  FlangeEdgeRadius;
        ///<summary>
        /// <para>Edge radius of the web.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPositiveLengthMeasure  WebEdgeRadius;
        ///<summary>
        /// <para>Optional web slope angle from perpendicular of sides.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPlaneAngleMeasure  WebSlope;
        ///<summary>
        /// <para>Optional flange slope angle from perpendicular of sides.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPlaneAngleMeasure  FlangeSlope;
        ///<summary>
        /// <para>The distance from flange surface to the centre of gravity of the T section.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPositiveLengthMeasure  CentreOfGravityInY;
        
        //constructors
        public IfcTShapeProfileDef() { }
        /// <summary>
        /// Writes 13 positional values: the three inherited profile attributes, then the ten
        /// T-shape parameters in declaration order. Because each optional slot turns into "$" when
        /// null, leaving a value unset never shifts the later positions.
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            {
                if (this.ProfileType == null)
                {
                    p21File.Write("$");
                }
                else if (this.ProfileType.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.ProfileType.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            {
                if (this.ProfileName == null)
                {
                    p21File.Write("$");
                }
                else if (this.ProfileName.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.ProfileName.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            {
                if (this.Position == null)
                {
                    p21File.Write("$");
                }
                else if (this.Position.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    // Only Position is written as a reference here; every other value is a measure
                    // written inline.
                    p21File.Write("#" + this.Position.EIN);
                }
            }
            p21File.Write(",");
            {
                if (this.Depth == null)
                {
                    p21File.Write("$");
                }
                else if (this.Depth.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.Depth.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            {
                if (this.FlangeWidth == null)
                {
                    p21File.Write("$");
                }
                else if (this.FlangeWidth.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.FlangeWidth.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            {
                if (this.WebThickness == null)
                {
                    p21File.Write("$");
                }
                else if (this.WebThickness.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.WebThickness.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            {
                if (this.FlangeThickness == null)
                {
                    p21File.Write("$");
                }
                else if (this.FlangeThickness.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.FlangeThickness.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            {
                if (this.FilletRadius == null)
                {
                    p21File.Write("$");
                }
                else if (this.FilletRadius.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.FilletRadius.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            {
                if (this.FlangeEdgeRadius == null)
                {
                    p21File.Write("$");
                }
                else if (this.FlangeEdgeRadius.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.FlangeEdgeRadius.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            {
                if (this.WebEdgeRadius == null)
                {
                    p21File.Write("$");
                }
                else if (this.WebEdgeRadius.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.WebEdgeRadius.WriteToP21(p21File);
                }
            }
            // WebSlope and FlangeSlope are angles, not lengths, and they go through the angle
            // measure's writer. Swapping their order with the length slots would still produce a
            // well-formed record whose values are misplaced.
            p21File.Write(",");
            {
                if (this.WebSlope == null)
                {
                    p21File.Write("$");
                }
                else if (this.WebSlope.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.WebSlope.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            {
                if (this.FlangeSlope == null)
                {
                    p21File.Write("$");
                }
                else if (this.FlangeSlope.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.FlangeSlope.WriteToP21(p21File);
                }
            }
            // CentreOfGravityInY is the last slot, so no comma follows it before the closing
            // parenthesis.
            p21File.Write(",");
            {
                if (this.CentreOfGravityInY == null)
                {
                    p21File.Write("$");
                }
                else if (this.CentreOfGravityInY.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.CentreOfGravityInY.WriteToP21(p21File);
                }
            }
            p21File.Write(")");
        }
    }
}// IFC2X3
