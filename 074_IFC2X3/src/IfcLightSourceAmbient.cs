using EbInstanceModel;
using System;
using System.IO;
using System.Linq;

namespace IFC2X3
{
    /// <summary>
    /// <div><para>This diagram shows all types of lights in 3D space.</para><para><img src="ifcProductExtension_lights.gif" alt="Rendering using the Direct3D Interactive library"/></para></div>
    /// <para>Definition from IAI: IfcLightSourceAmbient defines an ambient point source of light, which creates lights spread evenly in all directions. Usually used to add a basic level of lighting, it has uniform intensity in all directions with no directional control and is therefore often used as the “source light” within a Phong illumination model.</para>
    /// </summary>
    public class IfcLightSourceAmbient : IfcLightSource // ENTITY
    {
        public IfcLightSourceAmbient() { }

        /// <summary>
        /// Ambient light adds no attributes of its own, so the line holds just the four inherited
        /// IfcLightSource attributes.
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
            // LightColour is an entity, written as a "#" reference. The two intensities are
            // written inline as measure values.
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
            p21File.Write(")");
            return;}
    }
}
