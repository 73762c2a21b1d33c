using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcStackTerminalTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcStackTerminalTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcStackTerminalTypeEnum(string enumName)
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

        public static readonly IfcStackTerminalTypeEnum USERDEFINED = new IfcStackTerminalTypeEnum("USERDEFINED");
        public static readonly IfcStackTerminalTypeEnum NOTDEFINED = new IfcStackTerminalTypeEnum("NOTDEFINED");
    }
}
