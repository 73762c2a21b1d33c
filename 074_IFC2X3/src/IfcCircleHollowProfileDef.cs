namespace IFC2X3
{
    using System;
    using System.IO;
    using EbInstanceModel;

    #pragma warning disable 169

    #pragma warning restore 169
    
    /// <summary>
    /// <para>
    /// 5.7.2.2 IfcCircleHollowProfileDef
    /// </para>
    /// <para>
    /// IfcCircleHollowProfileDef defines a hollow circular profile with parameters equal to those of IfcCircleProfileDef and the wall thickness.
    /// </para>
    /// <para>
    /// NOTE  The radius must be greater than zero.
    /// NOTE  The wall thickness must be greater than zero but less than or equal to the radius.
    /// </para>
    /// <para>
    /// HISTORY  New entity in IFC2x.
    /// </para>
    /// </summary>
    public class IfcCircleHollowProfileDef : IfcCircleProfileDef
    {

        /// <returns>
        /// *
        /// </returns>
        public IfcCircleHollowProfileDef()
        {
        }
        
        [ImmediateAttribute] 
        public IfcPositiveLengthMeasure WallThickness;
        
        /// <summary>
        /// *
        /// </summary>
        /// <param name="p21File">
        /// *
        /// </param>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            // The field order is ProfileType, ProfileName, Position, Radius, WallThickness; the
            // inherited fields come first, as in the parent profile.
            if (this.ProfileType == null) p21File.Write("$");
            else if (this.ProfileType.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.ProfileType.WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.ProfileName == null) p21File.Write("$");
            else if (this.ProfileName.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.ProfileName.WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.Position == null) p21File.Write("$");
            else if (this.Position.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                // Position is an entity, so it is written as a "#" reference and not inline like
                // the measures.
                p21File.Write("#" + this.Position.EIN.ToString());
            }
            p21File.Write(",");
            if (this.Radius == null) p21File.Write("$");
            else if (this.Radius.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.Radius.WriteToP21(p21File);
            }
            p21File.Write(",");
            // WallThickness is written as given; nothing here checks it against Radius.
            if (this.WallThickness == null) p21File.Write("$");
            else if (this.WallThickness.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.WallThickness.WriteToP21(p21File);
            }
            p21File.Write(")");
        } //public override void WriteToP21(StreamWriter p21File)

    } //public class IfcCircleHollowProfileDef
} //namespace IFC2X3
