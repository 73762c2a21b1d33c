using EbInstanceModel;
using System;
using System.IO;

namespace IFC2X3
{
    /// <summary>
    /// <para /> IfcLightSourceGoniometric defines a directional point source of light of moderate complexity.
    /// IAI: Light can be emitted in any direction defined by the LightIntensityDistribution.
    /// <para>This diagram shows all types of lights in 3D space.</para> <para><img src="ifcProductExtension_lights" alt="Rendering using the Direct3D Interactive library"/></para>
    /// </summary>
    public class IfcLightSourceGoniometric : IfcLightSource // ENTITY
    {
        #region PositioningAttributes
        [Immediate] public IfcAxis2Placement3D Position;
        #endregion
        /// <summary>
        /// The light emission is influenced by the presence of dust or water particles in the air. This makes the same light appear different at different places in the world.
        /// </summary>
        [Immediate] public IfcColourRgb ColourAppearance;
        /// <summary>
        /// A measure of the warmth or coolness of white light.The actual color being show depends of the white point setting of the device.
        /// </summary>
        [Immediate] public IfcThermodynamicTemperatureMeasure ColourTemperature;

        [Immediate] public IfcLuminousFluxMeasure LuminousFlux;

        [Immediate] public IfcLightEmissionSourceEnum LightEmissionSource;

        [Immediate] public IfcLightDistributionDataSourceSelect LightDistributionDataSource;

        public IfcLightSourceGoniometric() { }

        /// <summary>
        /// Writes ten values: four inherited light attributes, then six goniometric ones. Position
        /// and ColourAppearance are "#" references; the rest are written inline.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());

            p21File.Write("(");

            if (Name == null)
                p21File.Write("$");
            else if (Name.IsDerived) p21File.Write("*");
            else Name.WriteToP21(p21File);
            p21File.Write(",");
            if (LightColour == null)
                p21File.Write("$");
            else if (LightColour.IsDerived) p21File.Write("*");
            else p21File.Write("#" + LightColour.EIN.ToString());
            p21File.Write(",");
            if (AmbientIntensity == null)
                p21File.Write("$");
            else if (AmbientIntensity.IsDerived) p21File.Write("*");
            else AmbientIntensity.WriteToP21(p21File);
            p21File.Write(",");
            if (Intensity == null)
                p21File.Write("$");
            else if (Intensity.IsDerived) p21File.Write("*");
            else Intensity.WriteToP21(p21File);
            p21File.Write(",");
            if (Position == null)
                p21File.Write("$");
            else if (Position.IsDerived) p21File.Write("*");
            else p21File.Write("#" + Position.EIN.ToString());
            p21File.Write(",");
            if (ColourAppearance == null)
                p21File.Write("$");
            else if (ColourAppearance.IsDerived) p21File.Write("*");
            else p21File.Write("#" + ColourAppearance.EIN.ToString());
            p21File.Write(",");
            if (ColourTemperature == null)
                p21File.Write("$");
            else if (ColourTemperature.IsDerived) p21File.Write("*");
            else ColourTemperature.WriteToP21(p21File);
            p21File.Write(",");
            if (LuminousFlux == null)
                p21File.Write("$");
            else if (LuminousFlux.IsDerived) p21File.Write("*");
            else LuminousFlux.WriteToP21(p21File);
            p21File.Write(",");
            if (LightEmissionSource == null)
                p21File.Write("$");
            else if (LightEmissionSource.IsDerived) p21File.Write("*");
            else LightEmissionSource.WriteToP21(p21File);
            p21File.Write(",");
            // A select is tested through its Value rather than the field itself, so the
            // LightDistributionDataSource field must never be null or this line throws. Only an
            // unset Value is written as "$".
            if (LightDistributionDataSource.Value == null)
                p21File.Write("$");
            else if (LightDistributionDataSource.Value.IsDerived) p21File.Write("*");
            else LightDistributionDataSource.WriteToP21(p21File);
            p21File.Write(")");
            return;}
    }
}
