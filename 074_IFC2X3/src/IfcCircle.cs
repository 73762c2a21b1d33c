namespace IFC2X3
{
    using System;
    using System.IO;
    using EbInstanceModel;

    #pragma warning disable 169

    #pragma warning restore 169
    
    /// <summary>
    /// <para>
    /// 3.5.2.4 Circle
    /// </para>
    /// <para>
    /// IfcCircle defines a circle by its 2D or 3D position and its radius. The radius shall be greater than zero.
    /// </para>
    /// <para>
    /// HISTORY: New entity in IFC2x2
    /// </para>
    /// </summary>
    public class IfcCircle : IfcConic
    {

        /// The radius of the circle.
        [ImmediateAttribute] 
        public IfcPositiveLengthMeasure Radius;

        /// <returns>
        /// *
        /// </returns>
        public IfcCircle()
        {
        }
        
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
            // Position is checked through its Value, so it is a wrapper holding the chosen
            // placement; Position itself must be non-null or this throws.
            if (this.Position.Value == null) p21File.Write("$");
            else if (this.Position.Value.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.Position.WriteToP21(p21File);
            }
            p21File.Write(",");
            // Radius comes after the inherited Position, giving the record as (Position,Radius).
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

    } //public class IfcCircle
} //namespace IFC2X3
