/*
 * Serializes a rendering style, which extends the shading style, as one STEP Part 21 record.
 * WriteToP21 writes the inherited SurfaceColour first and then the eight attributes declared here,
 * so supertype attributes come before subtype ones in the record. Reordering any block shifts
 * every later positional value. SurfaceColour is a reference written as "#" plus its EIN.
 * Transparency and ReflectanceMethod are written inline. The six select-typed fields are tested
 * through their Value, and then the wrapper writes itself.
 */
namespace IFC2X3
{
    using EbInstanceModel;
    using System.IO;

    //   ENTITY IfcSurfaceStyleRendering
    public class IfcSurfaceStyleRendering : IfcSurfaceStyleShading //Root <NormalSuperTypes><NormalSuperTypes> <SuperTypes><SuperTypes>
    {
        [ImmediateAttribute]
        public IfcNormalisedRatioMeasure Transparency;
        [ImmediateAttribute]
        public IfcColourOrFactor DiffuseColour;
        [ImmediateAttribute]
        public IfcColourOrFactor TransmissionColour;
        [ImmediateAttribute]
        public IfcColourOrFactor DiffuseTransmissionColour;
        [ImmediateAttribute]
        public IfcColourOrFactor ReflectionColour;
        [ImmediateAttribute]
        public IfcColourOrFactor SpecularColour;
        [ImmediateAttribute]
        public IfcSpecularHighlightSelect SpecularHighlight;
        [ImmediateAttribute]
        public IfcReflectanceMethodEnum ReflectanceMethod;

        public IfcSurfaceStyleRendering ()
        {
        }

        /// <summary>
        /// Overrides the shading-style writer without calling it, so this method alone must write
        /// SurfaceColour at the head of the record.
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File)
        //<---------IfcSurfaceStyleRendering
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            // Uses the same reference rule as the shading style: null gives "$", derived gives
            // "*", and otherwise the output is "#" plus the referenced instance's EIN.
            if (SurfaceColour == null)
                p21File.Write("$");
            else if (SurfaceColour.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + SurfaceColour.EIN.ToString());
            p21File.Write(",");
            if (Transparency == null)
                p21File.Write("$");
            else if (Transparency.IsDerived)
                p21File.Write("*");
            else
                Transparency.WriteToP21(p21File);
            p21File.Write(",");
            // For select-typed fields the null and derived checks read the wrapped Value, so the
            // wrapper object itself must exist before this method runs. A wrapper with no value
            // still yields "$".
            if (DiffuseColour.Value == null)
                p21File.Write("$");
            else if (DiffuseColour.Value.IsDerived)
                p21File.Write("*");
            else
                DiffuseColour.WriteToP21(p21File);
            p21File.Write(",");
            if (TransmissionColour.Value == null)
                p21File.Write("$");
            else if (TransmissionColour.Value.IsDerived)
                p21File.Write("*");
            else
                TransmissionColour.WriteToP21(p21File);
            p21File.Write(",");
            if (DiffuseTransmissionColour.Value == null)
                p21File.Write("$");
            else if (DiffuseTransmissionColour.Value.IsDerived)
                p21File.Write("*");
            else
                DiffuseTransmissionColour.WriteToP21(p21File);
            p21File.Write(",");
            if (ReflectionColour.Value == null)
                p21File.Write("$");
            else if (ReflectionColour.Value.IsDerived)
                p21File.Write("*");
            else
                ReflectionColour.WriteToP21(p21File);
            p21File.Write(",");
            if (SpecularColour.Value == null)
                p21File.Write("$");
            else if (SpecularColour.Value.IsDerived)
                p21File.Write("*");
            else
                SpecularColour.WriteToP21(p21File);
            p21File.Write(",");
            if (SpecularHighlight.Value == null)
                p21File.Write("$");
            else if (SpecularHighlight.Value.IsDerived)
                p21File.Write("*");
            else
                SpecularHighlight.WriteToP21(p21File);
            p21File.Write(",");
            // ReflectanceMethod is tested directly rather than through a Value, so a null field
            // here gives "$".
            if (ReflectanceMethod == null)
                p21File.Write("$");
            else if (ReflectanceMethod.IsDerived)
                p21File.Write("*");
            else
                ReflectanceMethod.WriteToP21(p21File);
            p21File.Write(")");
        }
    } //   <ENTITY IfcSurfaceStyleRendering
} //namespace IFC2X3
