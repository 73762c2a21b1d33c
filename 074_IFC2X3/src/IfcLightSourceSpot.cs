using EbInstanceModel;
using System;
using System.IO;
using System.Linq;

namespace IFC2X3
{
    /// <summary>
    /// <div><para>This diagram shows all types of lights in 3D space.</para><para><img src="ifcProductExtension_lights.gif" alt="Rendering using the Direct3D Interactive library"/></para></div>
    /// <para>Definition from IAI: IfcLightSourceSpot defines a positional light source that emits light in a cone. This subclass of IfcLightSourcePositional adds a specific direction, angular spread, and boundary between maximum and zero light attenuation.</para>
    /// <para><strong>Producer:</strong> Content provider, modeling tools</para>
    /// <para><strong>Consumer:</strong> Scene (client browser)</para>
    /// </summary>
    /// <remarks>
    /// <para /><para /><strong>Formal Propositions:</strong>
    /// <list type="number">
    /// <item><term>DirectionNotZero</term><description>
    /// The direction <see cref="Orientation"/> shall not be 0 – must exist: <c>ORIENTATION &lt;&gt; [0., 0., 0.]</c>
    /// </description></item>
    /// <item><term>ValidAngles</term><description>
    /// The value of <see cref="SpreadAngle"/> and <see cref="BeamWidthAngle"/> shall be in the range greater than 0 and smallar or equal to <c>PI/2</c>: <c>0. &lt; {SpreadAngle, BeamWidthAngle} &lt;= (PI / 2)</c>
    /// </description></item>
    /// <item><term>ValidConcentrationExponent</term><description>
    /// The value of <see cref="ConcentrationExponent"/> shall be greater or equal than 0. and smaller or equal than 128: <c>0. &lt;= ConcentrationExponent &lt;=  128.</c>
    /// </description></item>
    /// </list>
    /// </remarks>
    public class IfcLightSourceSpot : IfcLightSourcePositional // ENTITY
    {
        #region DirectionAttributes
        /// <summary>
        /// Defines the direction of the light cone.
        /// </summary>
        [Immediate] public IfcDirection Orientation;
        /// <summary>
        /// Defines the exponent controlling attenuation of light as position varies from beam direction. Optional. Defaults to zero. If exactly zero, the intensity does not vary with angle from the beam direction. If nonzero, the intensity varies as (cos(angle between light vector and direction of spot axis))exponent.
        /// </summary>
        [Immediate] public IfcReal ConcentrationExponent;
        /// <summary>
        /// Defines the angle from the beam direction at which the illumination starts to fall off. Must be between 0 and pi / 2.
        /// </summary>
        [Immediate] public IfcPositivePlaneAngleMeasure SpreadAngle;
        /// <summary>
        /// Defines the angle from the beam direction at which no illumination remains. The illumination falls off between spreadAngle and beamWidthAngle.
        /// </summary>
        [Immediate] public IfcPositivePlaneAngleMeasure BeamWidthAngle;
        #endregion

        public IfcLightSourceSpot() { }

        /// <summary>
        /// IfcLightSourceSpot does not call the base writer. It repeats all nine positional
        /// attributes in the same order and then appends four of its own, thirteen in all, so any
        /// change to the base sequence has to be copied here.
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
            if (Radius == null)
                p21File.Write("$");
            else if (Radius.IsDerived) p21File.Write("*");
            else Radius.WriteToP21(p21File);
            p21File.Write(",");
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
            p21File.Write(",");
            // Orientation is the tenth value and is written as a "#" reference. Nothing here
            // enforces the DirectionNotZero rule.
            if (Orientation == null)
                p21File.Write("$");
            else if (Orientation.IsDerived) p21File.Write("*");
            else p21File.Write("#" + Orientation.EIN.ToString());
            p21File.Write(",");
            if (ConcentrationExponent == null)
                p21File.Write("$");
            else if (ConcentrationExponent.IsDerived) p21File.Write("*");
            else ConcentrationExponent.WriteToP21(p21File);
            p21File.Write(",");
            // SpreadAngle and BeamWidthAngle are written without checking the range 0 < angle <=
            // PI/2 or which of the two is larger.
            if (SpreadAngle == null)
                p21File.Write("$");
            else if (SpreadAngle.IsDerived) p21File.Write("*");
            else SpreadAngle.WriteToP21(p21File);
            p21File.Write(",");
            if (BeamWidthAngle == null)
                p21File.Write("$");
            else if (BeamWidthAngle.IsDerived) p21File.Write("*");
            else BeamWidthAngle.WriteToP21(p21File);
            // A spot with nothing set is written as thirteen "$" values separated by twelve
            // commas.
            p21File.Write(")");
            return;}
    }
}
