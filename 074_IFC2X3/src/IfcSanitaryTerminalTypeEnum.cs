using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcSanitaryTerminalTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcSanitaryTerminalTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcSanitaryTerminalTypeEnum(string enumName)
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

        public static readonly IfcSanitaryTerminalTypeEnum USERDEFINED = new IfcSanitaryTerminalTypeEnum("USERDEFINED");
        public static readonly IfcSanitaryTerminalTypeEnum NOTDEFINED = new IfcSanitaryTerminalTypeEnum("NOTDEFINED");
    }
}
