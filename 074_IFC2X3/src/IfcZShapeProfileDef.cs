using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    ///<summary>
    /// ENTITY IfcZShapeProfileDef
    /// <para>The z shape profile is a specialization of the generalized parameterized profile. Besides the inherited attribute Position the profile provides explicit parameters for the longitudinal extension of the web (Depth), the extension of the flanges (FlangeWidth), the thickness of the web (WebThickness) and the thickness of the flanges (FlangeThickness), as well as the fillet parameters of the transitions between web and flanges (FilletRadius) and the form of the outer edges of the flanges (EdgeRadius).</para>
    /// <para>HISTORY New Entity in IFC Release 1.0</para>
    ///</summary>
    public class IfcZShapeProfileDef : IfcParameterizedProfileDef
    {
        ///<summary>
        /// <para>Depth of the z shape along the y axis.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPositiveLengthMeasure  Depth;
        ///<summary>
        /// <para>Width of the flanges along the x axis.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPositiveLengthMeasure  FlangeWidth;
        ///<summary>
        /// <para>Uniform thickness of the web.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPositiveLengthMeasure  WebThickness;
        ///<summary>
        /// <para>Uniform thickness of the flanges excluding the flange edge thickness.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPositiveLengthMeasure  FlangeThickness;
        ///<summary>
        /// <para>Radius of the main fillet between web and flange edge.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPositiveLengthMeasure  FilletRadius;
        ///<summary>
        /// <para>Outer edge radius of the flanges.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPositiveLengthMeasure  EdgeRadius;
        
        //constructors
        public IfcZShapeProfileDef() { }
        /// <summary>
        /// Writes nine positional values: the three inherited profile attributes, then Depth,
        /// FlangeWidth, WebThickness, FlangeThickness, FilletRadius and EdgeRadius. There are no
        /// slope or centre-of-gravity slots, so the record closes right after EdgeRadius.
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
                    // Position is written as a reference to its own record by instance number.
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
                if (this.EdgeRadius == null)
                {
                    p21File.Write("$");
                }
                else if (this.EdgeRadius.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    // EdgeRadius is the final value, so the closing parenthesis comes next with no
                    // comma before it.
                    this.EdgeRadius.WriteToP21(p21File);
                }
            }
            p21File.Write(")");
        }
    }
}// IFC2X3
