/*
 * Each value carries only its name, which both the writer and ToString return. The type name
 * itself never appears in the output.
 */
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcDistributionChamberElementTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcDistributionChamberElementTypeEnum : BaseType
    {
        private readonly string ename;

        /// <summary>
        /// Private, so no code outside the class can add values. Equality stays by reference,
        /// because Equals is not overridden.
        /// </summary>
        private IfcDistributionChamberElementTypeEnum(string enumName)
        {
            this.ename = enumName;
        }

        public override void WriteToP21(System.IO.StreamWriter writer)
        {
            // For example, USERDEFINED is written as .USERDEFINED. with no type prefix, unlike
            // values written through a select.
            writer.Write("." + this.ename + ".");
        }

        public override string ToString()
        {
            return this.ename;
        }

        public static readonly IfcDistributionChamberElementTypeEnum USERDEFINED = new IfcDistributionChamberElementTypeEnum("USERDEFINED");
        public static readonly IfcDistributionChamberElementTypeEnum NOTDEFINED = new IfcDistributionChamberElementTypeEnum("NOTDEFINED");
    }
}
