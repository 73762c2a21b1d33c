/*
 * Serializes a light source as a four-value Part 21 record: name, colour, ambient intensity and
 * intensity. The colour is an entity and is written as a #EIN reference, while the other three are
 * written inline. Any unset value becomes $ and any derived one becomes *.
 */
using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcLightSource : IfcGeometricRepresentationItem
    {
        /// <summary>
        /// Declared on this class and written first in the record.
        /// </summary>
        [ImmediateAttribute]
        public IfcLabel Name;

        [ImmediateAttribute]
        public IfcColourRgb LightColour;

        /// <summary>
        /// AmbientIntensity and Intensity are written through their own WriteToP21; no range check
        /// is made here.
        /// </summary>
        [ImmediateAttribute]
        public IfcNormalisedRatioMeasure AmbientIntensity;

        [ImmediateAttribute]
        public IfcNormalisedRatioMeasure Intensity;

        public IfcLightSource()
        {
        }

        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (Name == null)
                p21File.Write("$");
            else if (Name.IsDerived)
                p21File.Write("*");
            else
                Name.WriteToP21(p21File);

            p21File.Write(",");
            if (LightColour == null)
                p21File.Write("$");
            else if (LightColour.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#" + LightColour.EIN);

            p21File.Write(",");
            if (AmbientIntensity == null)
                p21File.Write("$");
            else if (AmbientIntensity.IsDerived)
                p21File.Write("*");
            else
                AmbientIntensity.WriteToP21(p21File);

            p21File.Write(",");
            if (Intensity == null)
                p21File.Write("$");
            else if (Intensity.IsDerived)
                p21File.Write("*");
            else
                Intensity.WriteToP21(p21File);

            p21File.Write(")");
        }
    }
}
