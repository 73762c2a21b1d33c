using EbInstanceModel;
using System;
using System.IO;
using System.Linq;

namespace IFC2X3
{
    /// <summary>
    /// <div><para>A diagram illustrating the lighting attributes: Red is Position, Orange is Radius, Blue is ConstantAttenuation, Green is DistanceAttenuation, Magenta is QuadricAttenuation.</para><para><img src="ifcProductExtension_IfcLightsPositionalAttenuation.gif" alt="Attenuation of an positional light source"/></para></div>
    /// <para>Definition from IAI: IfcLightSourcePositional defines a positional point source of light. This emits light from a particular point in local coordinates, with a position defined as an offset vector from the local origin. This is typically used to model a glowing light bulb.</para>
    /// <para><strong>Producer:</strong> Content provider, modeling tools
    /// <strong>Consumer:</strong> Scene (client browser)</para>
    /// </summary>
    /// <remarks>
    /// <para /><para /><strong>Formal Propositions:</strong>
    /// <list type="number">
    /// <item><term>ValidAttenuationElements</term><description>
    /// The value of <see cref="DistanceAttenuation"/>, <see cref="QuadricAttenuation"/> and <see cref="ConstantAttenuation"/> coefficient
    /// elements shall be positive if exists: <c>( EXISTS ( DistanceAttenuation ) AND ( QuadricAttenuation &gt;= 0. ) ) OR ( QuadricAttenuation EXISTS ) OR ( ConstantAttenuation EXISTS )</c>
    /// </description></item>
    /// <item><term>ValidRadius</term><description>
    /// The value of <see cref="Radius"/> shall be greater than 0, if exists: <c>IF EXISTS ( Radius ) THEN Radius &gt; 0.</c>
    /// </description></item>
    /// </list>
    /// </remarks>
    public class IfcLightSourcePositional : IfcLightSource // ENTITY
    {
        /// <summary> defines the location of the light source.
        ///
        /// IFC2X_FINAL: It is recommended that this is provided as a pts values since
        /// in some(so far non - productive) implementations this allows a direct calculation for the luminous flux at a given position.
        /// </summary>
        [Immediate] public IfcCartesianPoint Position;
        /// <summary> Defines the radius of a spherical light source.Optional.
        ///if an area light with a non-zero radius is implemented using a single positional light the light intensity is distributed equally in all directions. Ignored if zero or omitted.
        /// </summary>
        [Immediate] public IfcPositiveLengthMeasure Radius;
        /// <summary> Defines the constant term in the attenuation equation that is used to model the angular dependence of the light .
        ///  Optional. Defaults to 1.If present, must be greater than or equal to zero.
        /// </summary>
        [Immediate] public IfcReal ConstantAttenuation;
        /// <summary> Defines the distance dependence term in the attenuation equation that is used to model the angular
        ///   dependence of the light .  Optional. Defaults to 0.  If present, must be greater than or equal to zero.
        /// </summary>
        [Immediate] public IfcReal DistanceAttenuation;
        /// <summary> Defines the quadrics term in the attenuation equation that is used to model the angular dependence of the light .
        /// Optional. Defaults to 0.If present, must be greater than or equal to zero.If ConstantAttenuation, LinearAttenuation,
        /// and QuadricAttenuation are all equal to zero, no attenuation is performed by the viewer.
        /// </summary>
        [Immediate] public IfcReal QuadricAttenuation;

        public IfcLightSourcePositional() { }

        /// <summary>
        /// Writes nine values: four inherited light attributes, then Position, Radius and the three
        /// attenuation terms. A subclass must repeat all nine before adding its own.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");

            if (Name ==null)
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
            // Position is an IfcCartesianPoint entity and is written as a "#" reference.
            if (Position == null)
                p21File.Write("$");
            else if (Position.IsDerived) p21File.Write("*");
            else p21File.Write("#" + Position.EIN.ToString());
            p21File.Write(",");
            if (Radius == null)
                p21File.Write("$");
            else if (Radius.IsDerived) p21File.Write("*");
            else Radius.WriteToP21(p21File);
            p21File.Write(",");
            // A null attenuation term becomes "$" and is not replaced by the documented defaults
            // here. A reader applies 1 for the constant term and 0 for the others.
            if (ConstantAttenuation == null)
                p21File.Write("$");
            else if (ConstantAttenuation.IsDerived) p21File.Write("*");
            else ConstantAttenuation.WriteToP21(p21File);
            p21File.Write(",");
            if (DistanceAttenuation == null)
                p21File.Write("$");
            else if (DistanceAttenuation.IsDerived) p21File.Write("*");
            else DistanceAttenuation.WriteToP21(p21File);
            p21File.Write(",");
            if (QuadricAttenuation == null)
                p21File.Write("$");
            else if (QuadricAttenuation.IsDerived) p21File.Write("*");
            else QuadricAttenuation.WriteToP21(p21File);
            p21File.Write(")");
            return;
        }
    }
}
