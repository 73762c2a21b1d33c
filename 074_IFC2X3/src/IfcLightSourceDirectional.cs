using EbInstanceModel;
using System;
using System.IO;
using System.Linq;

namespace IFC2X3
{
    /// <summary>
    /// <div><para>This diagram shows all types of lights in 3D space.</para><para><img src="ifcProductExtension_lights.gif" alt="Rendering using the Direct3D Interactive library"/></para></div>
    /// <para>Definition from IAI: IfcLightSourceDirectional defines a directional point source of light. This light casts light along the local Z-axis, the configurable direction, throughout the environment, so that the illumination level of all visible objects is identical regardless of their position or distance from the light. This models light radiating from a source that is infinitely distant, such as sunlight.</para>
    /// </summary>
    public class IfcLightSourceDirectional : IfcLightSource // ENTITY
    {
        #region IfcDirectionAttributes
        [Immediate] public IfcDirection Orientation;
        #endregion

        public IfcLightSourceDirectional() { }

        /// <summary>
        /// Writes the four inherited light attributes first, then Orientation as the fifth and last
        /// value.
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
            // Orientation is an IfcDirection entity and is therefore written as a "#" reference.
            if (Orientation == null)
                p21File.Write("$");
            else if (Orientation.IsDerived) p21File.Write("*");
            else p21File.Write("#" + Orientation.EIN.ToString());
            p21File.Write(")");
            return;}
    }
}
