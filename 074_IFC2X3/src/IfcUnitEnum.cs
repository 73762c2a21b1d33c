/*
 * A fixed set of unit kinds held as shared objects. The private constructor allows no other
 * instances, so each IfcUnitEnum value is one of the four static fields or null.
 */
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcUnitEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcUnitEnum : BaseType
    {
        private readonly string ename;

        private IfcUnitEnum(string enumName)
        {
            this.ename = enumName;
        }

        public override void WriteToP21(System.IO.StreamWriter writer)
        {
            writer.Write("." + this.ename + ".");
        }

        /// <summary>
        /// Gives the bare name, such as AREAUNIT, while WriteToP21 writes it between dots as
        /// .AREAUNIT.
        /// </summary>
        public override string ToString()
        {
            return this.ename;
        }

        public static readonly IfcUnitEnum AREAUNIT = new IfcUnitEnum("AREAUNIT");
        public static readonly IfcUnitEnum LENGTHUNIT = new IfcUnitEnum("LENGTHUNIT");
        public static readonly IfcUnitEnum PLANEANGLEUNIT = new IfcUnitEnum("PLANEANGLEUNIT");
        public static readonly IfcUnitEnum VOLUMEUNIT = new IfcUnitEnum("VOLUMEUNIT");
    }
}
