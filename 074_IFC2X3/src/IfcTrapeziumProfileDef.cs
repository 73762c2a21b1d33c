using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    ///<summary>
    /// ENTITY IfcTrapeziumProfileDef
    /// <para>The trapezium profile is a specialization of the generalized parameterized profile. Besides the inherited attribute Position the trapezium profile provides explicit measures for the x and y lengths of the trapezium and the offset of the top x dimension relative to the bottom.</para>
    /// <para>HISTORY New entity in IFC Release 1.5.</para>
    /// <para>See IfcParameterizedProfileDef for further information.</para>
    /// <para>NOTE Do not confuse this profile with the general definition of an arbitrary closed profile with polyline geometry.</para>
    ///</summary>
    public class IfcTrapeziumProfileDef : IfcParameterizedProfileDef
    {
        ///<summary>
        /// <para>Length of the trapezium along the x axis of the defined coordinate system.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPositiveLengthMeasure  BottomXDim;
        ///<summary>
        /// <para>Length of the trapeziums top of the geometry along the x axis of the defined coordinate system.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPositiveLengthMeasure  TopXDim;
        ///<summary>
        /// <para>Length of the trapezium along the y axis of the defined coordinate system.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPositiveLengthMeasure  YDim;
        ///<summary>
        /// <para>Offset relative to the parameterized profiles Position x axis of the top of the trapezium. Positive and negative values are legal.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcLengthMeasure  TopXOffset;
        
        //constructors
        public IfcTrapeziumProfileDef() { }
        /// <summary>
        /// Writes seven positional values: the three inherited profile attributes, then BottomXDim,
        /// TopXDim, YDim and TopXOffset.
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
                    // The only reference attribute; it points to the record numbered by
                    // Position.EIN.
                    p21File.Write("#" + this.Position.EIN);
                }
            }
            p21File.Write(",");
            {
                if (this.BottomXDim == null)
                {
                    p21File.Write("$");
                }
                else if (this.BottomXDim.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.BottomXDim.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            {
                if (this.TopXDim == null)
                {
                    p21File.Write("$");
                }
                else if (this.TopXDim.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.TopXDim.WriteToP21(p21File);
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
            // TopXOffset is a plain length measure rather than a positive one, so a negative value
            // is expected here and is written as it is. For example, an offset of -50 shifts the
            // top edge to the left of the Position x axis.
            p21File.Write(",");
            {
                if (this.TopXOffset == null)
                {
                    p21File.Write("$");
                }
                else if (this.TopXOffset.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.TopXOffset.WriteToP21(p21File);
                }
            }
            p21File.Write(")");
        }
    }
}// IFC2X3
