namespace IFC2X3
{
    using System;
    using System.IO;
    using EbInstanceModel;

    #pragma warning disable 169

    #pragma warning restore 169
    
    /// <summary>
    /// <para>
    /// 5.7.2.1 IfcCircleProfileDef
    /// </para>
    /// <para>
    /// IfcCircleProfileDef defines a circular profile with a radius and centre point, which is defined by a 2D profile position coordinate system.
    /// </para>
    /// <para>
    /// HISTORY: New entity in IFC2x, extended in IFC2x2 by the attribute Profile.Position
    /// </para>
    /// </summary>
    public class IfcCircleProfileDef : IfcParameterizedProfileDef
    {

        /// <returns>
        /// *
        /// </returns>
        public IfcCircleProfileDef()
        {
        }
        
        [ImmediateAttribute] 
        public IfcPositiveLengthMeasure Radius;
        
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
            // Unlike the conic, Position here is tested directly for null, so an unset profile
            // position writes "$" and does not throw.
            if (this.Position == null) p21File.Write("$");
            else if (this.Position.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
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
            p21File.Write(")");
        } //public override void WriteToP21(StreamWriter p21File)

    } //public class IfcCircleProfileDef
} //namespace IFC2X3
