/*
 * Holds a texture given as raw pixel data, its width, height and number of colour components, and
 * writes it as one ISO 10303-21 entity record. The four attributes inherited from
 * IfcSurfaceTexture are written first: RepeatS, RepeatT, TextureType and TextureTransform. Width,
 * Height, ColourComponents and the Pixel list follow. Scalars follow the rule of $ for null, * for
 * derived, and the value's own text otherwise.
 */
namespace IFC2X3
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using EbInstanceModel;
    
    /// <summary>
    /// ENTITY IfcPixelTexture
    /// Subtype of IfcSurfaceTexture
    /// </summary>
    public class IfcPixelTexture : IfcSurfaceTexture
    {
        
        /// <remarks>
        /// IfcPixelTexture.Width : IfcInteger: Pixel texture width (U axis, number of pixel along the u value 0.0-1.0)
        /// </remarks>
        [ImmediateAttribute()]
        public IfcInteger Width;
        
        /// <remarks>
        /// IfcPixelTexture.Height : IfcInteger: Pixel texture height (V axis, number of pixel along the v value 0.0-1.0)
        /// </remarks>
        [ImmediateAttribute()]
        public IfcInteger Height;
        
        /// <remarks>
        /// IfcPixelTexture.ColourComponents : IfcInteger: Number of colour components in the pixel texture (3 or 4)
        /// </remarks>
        [ImmediateAttribute()]
        public IfcInteger ColourComponents;
        
        /// <remarks>
        /// IfcPixelTexture.Pixel : LIST [1:?] OF BINARY: Actual pixel data. Organised in the following order: top left pixel, top right, line by line
        /// </remarks>
        [ImmediateAttribute()]
        public List<BINARY> Pixel;
        
        /// <summary>
        /// Width, Height, ColourComponents and Pixel start null, so each of the three scalars
        /// writes $ until the caller sets it.
        /// </summary>
        public IfcPixelTexture() : 
                base()
        {
        }
        
        /// <summary>
        /// Writes eight positional arguments after the upper-cased type name, with no instance
        /// number or terminator. With all scalars null, the output begins
        /// IFCPIXELTEXTURE($,$,$,$,$,$,$, and then ends with whatever the list writer gives for
        /// Pixel, followed by the closing parenthesis.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if ((this.RepeatS == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.RepeatS.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.RepeatS.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((this.RepeatT == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.RepeatT.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.RepeatT.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((this.TextureType == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.TextureType.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.TextureType.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((this.TextureTransform == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.TextureTransform.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    // TextureTransform is the only attribute in this record written as a
                    // reference, # plus the EIN of the transform instance, because it names
                    // another entity rather than holding a simple value.
                    p21File.Write(("#" + this.TextureTransform.EIN));
                }
            }
            p21File.Write(",");
            if ((this.Width == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.Width.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    // Width, Height and ColourComponents are written inline by their own
                    // WriteToP21. Their notes describe pixel counts along the u and v axes and a
                    // component count of 3 or 4, and this method passes each value through as it
                    // stands.
                    this.Width.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((this.Height == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.Height.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.Height.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((this.ColourComponents == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.ColourComponents.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.ColourComponents.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            // Pixel goes straight to the list's WriteToP21 with no null or derived test, so an
            // unset or empty list is written however that method handles it. Per the field's note,
            // the BINARY items run from the top-left pixel, line by line.
            this.Pixel.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}
