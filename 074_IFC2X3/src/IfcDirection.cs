using System.Collections.Generic;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// A direction in two or three dimensions, given by its direction ratios.
    /// </summary>
    public class IfcDirection : IfcGeometricRepresentationItem
    {
        [ImmediateAttribute]
        public List<REAL> DirectionRatios;

        public IfcDirection()
        {
        }

        public IfcDirection(params double[] ratios)
        {
            this.DirectionRatios = new List<REAL>();
            foreach (double ratio in ratios)
                this.DirectionRatios.Add(ratio);
        }

        /// <summary>
        /// Writes IFCDIRECTION((x,y,z)); the list's own writer supplies the inner brackets.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            this.DirectionRatios.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}
