using EbInstanceModel;
using System;
using System.Collections.Generic;
using System.IO;

namespace IFC2X3
{
    /// <summary>
    /// <para />An intensity distribution is the angular distribution of the luminous intensity of the light
    /// reflected by a type of material when a beam of light falls on it.
    /// <para />The angular distribution of the luminous intensity of the rays of light emitted by the luminaire.
    /// The intensity distribution is used for the calculation of the direct illumination by a luminaire.
    /// <para />The standard method of presenting an intensity distribution is , Candela plot
    /// in polar coordinates. Cartesian and isocandela plots are also useful.
    /// <para /> <strong>IFC2x Edition 3 Change: </strong> This entity has been updated in IFC2x Edition 3.
    /// </summary>
    public class IfcLightIntensityDistribution : P21Instance
    {
        /// <summary>
        /// The distribution curve enum is followed by the list of data sets.
        /// </summary>
        [Immediate] public IfcLightDistributionCurveEnum LightDistributionCurve;
        [Immediate] public List<IFC2X3.IfcLightDistributionData> DistributionData;

        public IfcLightIntensityDistribution() { }

        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");

            if (LightDistributionCurve == null)
                p21File.Write("$");
            else if (LightDistributionCurve.IsDerived) p21File.Write("*");
            else LightDistributionCurve.WriteToP21(p21File);
            p21File.Write(",");
            // DistributionData goes straight to the list writer, so a null field gets no "$" here
            // the way single attributes do.
            DistributionData.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}
