using EbInstanceModel;
using System;
using System.Collections.Generic;
using System.IO;

namespace IFC2X3
{
    /// <summary>
    /// <para /><para /><strong>Formal Propositions:</strong>
    /// <list type="number">
    /// <item><term>SameDimension</term><description>
    /// The number of elements of <see cref="LuminousIntensity"/> shall be equal to the number of elements of <see cref="SecondaryPlaneAngle"/>
    /// if exists: <c>IF EXISTS(SecondaryPlaneAngle) THEN LuminousIntensity.SIZE = SecondaryPlaneAngle.SIZE</c>
    /// </description></item>
    /// </list>
    /// </summary>
    public class IfcLightDistributionData : P21Instance
    {
        /// <summary>
        /// Three attributes are written in order: one angle, then two lists.
        /// </summary>
        [Immediate] public IfcPlaneAngleMeasure MainPlaneAngle;
        [Immediate] public List<IfcPlaneAngleMeasure> SecondaryPlaneAngle;
        [Immediate] public List<IfcLuminousIntensityDistributionMeasure> LuminousIntensity;

        public IfcLightDistributionData() { }

        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");

            if (MainPlaneAngle == null)
                p21File.Write("$");
            else if (MainPlaneAngle.IsDerived) p21File.Write("*");
            else MainPlaneAngle.WriteToP21(p21File);
            p21File.Write(",");
            // Both lists skip the null and derived checks used for single values. Under the
            // SameDimension rule they should hold the same number of elements, but nothing here
            // enforces it.
            SecondaryPlaneAngle.WriteToP21(p21File);
            p21File.Write(",");
            LuminousIntensity.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}
