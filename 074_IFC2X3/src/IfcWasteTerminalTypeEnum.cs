using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcWasteTerminalTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcWasteTerminalTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcWasteTerminalTypeEnum(string enumName)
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

        public static readonly IfcWasteTerminalTypeEnum USERDEFINED = new IfcWasteTerminalTypeEnum("USERDEFINED");
        public static readonly IfcWasteTerminalTypeEnum NOTDEFINED = new IfcWasteTerminalTypeEnum("NOTDEFINED");
    }
}
