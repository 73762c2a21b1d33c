using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcGasTerminalTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcGasTerminalTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcGasTerminalTypeEnum(string enumName)
        {
            this.ename = enumName;
        }

        public override void WriteToP21(System.IO.StreamWriter writer)
        {
            writer.Write("." + this.ename + ".");
        }

        public override string ToString()
        {
            return this.ename;
        }

        public static readonly IfcGasTerminalTypeEnum USERDEFINED = new IfcGasTerminalTypeEnum("USERDEFINED");
        public static readonly IfcGasTerminalTypeEnum NOTDEFINED = new IfcGasTerminalTypeEnum("NOTDEFINED");
    }
}
