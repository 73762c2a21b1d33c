/*
 * Stands for one value of a closed set of named choices: each instance holds only its name, which
 * WriteToP21 puts into the output and ToString returns bare.
 */
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcFireSuppressionTerminalTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcFireSuppressionTerminalTypeEnum : BaseType
    {
        private readonly string ename;

        /// <summary>
        /// Private, so code outside this class cannot add values beyond the two below.
        /// </summary>
        private IfcFireSuppressionTerminalTypeEnum(string enumName)
        {
            this.ename = enumName;
        }

        public override void WriteToP21(System.IO.StreamWriter writer)
        {
            // NOTDEFINED is written as .NOTDEFINED., while ToString gives NOTDEFINED.
            writer.Write("." + this.ename + ".");
        }

        public override string ToString()
        {
            return this.ename;
        }

        public static readonly IfcFireSuppressionTerminalTypeEnum USERDEFINED = new IfcFireSuppressionTerminalTypeEnum("USERDEFINED");
        public static readonly IfcFireSuppressionTerminalTypeEnum NOTDEFINED = new IfcFireSuppressionTerminalTypeEnum("NOTDEFINED");
    }
}
