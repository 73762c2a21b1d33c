/*
 * Holds four unit names as singleton objects, each written between dots for P21 output and
 * returned bare by ToString.
 */
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcSIUnitName: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcSIUnitName : BaseType
    {
        private readonly string ename;

        /// <summary>
        /// Private, so the four static fields below are the only values of this type that can
        /// exist.
        /// </summary>
        private IfcSIUnitName(string enumName)
        {
            this.ename = enumName;
        }

        /// <summary>
        /// METRE, for example, is written as .METRE. with no spaces or quotes.
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter writer)
        {
            writer.Write("." + this.ename + ".");
        }

        public override string ToString()
        {
            return this.ename;
        }

        public static readonly IfcSIUnitName CUBIC_METRE = new IfcSIUnitName("CUBIC_METRE");
        public static readonly IfcSIUnitName METRE = new IfcSIUnitName("METRE");
        public static readonly IfcSIUnitName RADIAN = new IfcSIUnitName("RADIAN");
        public static readonly IfcSIUnitName SQUARE_METRE = new IfcSIUnitName("SQUARE_METRE");
    }
}
