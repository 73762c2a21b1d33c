namespace IFC2X3
{
    using System;
    using System.IO;
    using EbInstanceModel;

    #pragma warning disable 169

    #pragma warning restore 169
    
    /// <summary>
    /// <para>
    /// IfcColourRgb
    /// </para>
    /// <para>
    /// IfcColourRgb collects the red, green and blue (RGB) ratios  of a color as specified by the red, green, and blue light components emitted by a light source . The ratios range from 0.0 (no intensity) to 1.0 (full intensity for maximum brightness). A color has the value (1.0,1.0,1.0) for pure white, and (0.0,0.0,0.0) for black.
    /// </para>
    /// <para>
    /// HISTORY:	New entity in IFC2x.
    /// </para>
    /// </summary>
    public class IfcColourRgb : IfcColourSpecification
    {

        /// <returns>
        /// *
        /// </returns>
        public IfcColourRgb()
        {
        }
        
        /// <summary>
        /// component of red light
        /// </summary>
        [ImmediateAttribute] 
        public IfcNormalisedRatioMeasure Red;
        
        [ImmediateAttribute] 
        public IfcNormalisedRatioMeasure Green;
        
        [ImmediateAttribute] 
        public IfcNormalisedRatioMeasure Blue;
        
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
            // Name comes from the colour specification and is written before the three ratios, so
            // the record reads (Name,Red,Green,Blue).
            if (this.Name == null) p21File.Write("$");
            else if (this.Name.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.Name.WriteToP21(p21File);
            }
            p21File.Write(",");
            // Ratios are written as given; nothing here checks that they fall between 0.0 and 1.0.
            if (this.Red == null) p21File.Write("$");
            else if (this.Red.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.Red.WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.Green == null) p21File.Write("$");
            else if (this.Green.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.Green.WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.Blue == null) p21File.Write("$");
            else if (this.Blue.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.Blue.WriteToP21(p21File);
            }
            p21File.Write(")");
        } //public override void WriteToP21(StreamWriter p21File)

    } //public class IfcColourRgb
} //namespace IFC2X3
