using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    ///<summary>
    /// ENTITY IfcUShapeProfileDef
    /// <para>The u shape profile is a specialization of the standard parameterized profile. It is used to describe profiles, such as those of channel sections. In addition to the common attributes of a standard parameterized profile (as defined by IfcParameterizedProfileDef) it also defines: flange width, depth, web thickness, flange thickness, fillet radius, edge radius, flange slope and the centre of gravity in the x direction.</para>
    /// <para>HISTORY New Entity in IFC Release 1.0</para>
    ///</summary>
    public class IfcUShapeProfileDef : IfcParameterizedProfileDef
    {
        ///<summary>
        /// <para>Overall depth of the profile</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPositiveLengthMeasure  Depth;
        ///<summary>
        /// <para>Extension of the flange from the web</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPositiveLengthMeasure  FlangeWidth;
        ///<summary>
        /// <para>Uniform web thickness</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPositiveLengthMeasure  WebThickness;
        ///<summary>
        /// <para>Uniform flange thickness</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPositiveLengthMeasure  FlangeThickness;
        ///<summary>
        /// <para>Radius of the fillet between web and flanges</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPositiveLengthMeasure  FilletRadius;
        ///<summary>
        /// <para>Radius of the flange edges</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPositiveLengthMeasure  EdgeRadius;
        ///<summary>
        /// <para>Optional flange slope angle from perpendicular of sides</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPlaneAngleMeasure  FlangeSlope;
        ///<summary>
        /// <para>Distance from the profile reference point to the centre of gravity in the x direction</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPositiveLengthMeasure  CentreOfGravityInX;
        
        //constructors
        public IfcUShapeProfileDef() { }
        /// <summary>
        /// Writes 11 positional values: the three inherited profile attributes, then the eight
        /// U-shape parameters in declaration order. This set differs from the T shape, which has
        /// separate flange and web edge radii and a WebSlope, so records of the two kinds cannot be
        /// swapped.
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
                    // Position is written as a reference by instance number, and the referenced
                    // record must exist in the same file.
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
                    this.EdgeRadius.WriteToP21(p21File);
                }
            }
            // FlangeSlope is the only angle slot in this record. Like every other slot it becomes
            // "$" when null, which keeps CentreOfGravityInX in the last position.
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
            p21File.Write(",");
            {
                if (this.CentreOfGravityInX == null)
                {
                    p21File.Write("$");
                }
                else if (this.CentreOfGravityInX.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.CentreOfGravityInX.WriteToP21(p21File);
                }
            }
            p21File.Write(")");
        }
    }
}// IFC2X3
