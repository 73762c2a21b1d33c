using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    ///<summary>
    /// ENTITY IfcRectangleProfileDef
    /// <para>The rectangle profile is a specialization of the generalized parameterized profile. Besides the inherited attribute Position the rectangle profile provides explicit measures for the x and y lengths of the rectangle.</para>
    /// <para>HISTORY New entity in IFC Release 1.5.</para>
    /// <para>See IfcParameterizedProfileDef for further information.</para>
    ///</summary>
    public class IfcRectangleProfileDef : IfcParameterizedProfileDef
    {
        ///<summary>
        /// <para>Length of the rectangle along the x axis of the position co-ordinate system.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPositiveLengthMeasure  XDim;
        ///<summary>
        /// <para>Length of the rectangle along the y axis of the position co-ordinate system.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPositiveLengthMeasure  YDim;
        
        //constructors
        public IfcRectangleProfileDef() { }
        /// <summary>
        /// The first three values are the inherited ProfileType, ProfileName and Position, then
        /// XDim and YDim, which gives five positional values. Position is the only one written as a
        /// reference.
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
                    // Position is a separate entity, so it is written as "#" plus its instance
                    // number, and its record must be in the same file.
                    p21File.Write("#" + this.Position.EIN);
                }
            }
            p21File.Write(",");
            {
                if (this.XDim == null)
                {
                    p21File.Write("$");
                }
                else if (this.XDim.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    // The dimension is written through the measure's own writer, which controls
                    // the number format. Only null and derived values are handled here.
                    this.XDim.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            {
                if (this.YDim == null)
                {
                    p21File.Write("$");
                }
                else if (this.YDim.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.YDim.WriteToP21(p21File);
                }
            }
            p21File.Write(")");
        }
    }
}// IFC2X3
