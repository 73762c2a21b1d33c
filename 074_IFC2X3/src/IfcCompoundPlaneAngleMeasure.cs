using System.Collections.Generic;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Defined type IfcCompoundPlaneAngleMeasure: degrees, minutes, seconds (and millionths of a second) as a list of integers.
    /// </summary>
    public class IfcCompoundPlaneAngleMeasure : BaseType
    {
        public List<int> Value = new List<int>();

        public override void WriteToP21(StreamWriter writer)
        {
            ListExtensions.WriteToP21(this.Value, writer);
        }
    }
}
