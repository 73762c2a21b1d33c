using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcAirTerminalTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcAirTerminalTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcAirTerminalTypeEnum(string enumName)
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

        public static readonly IfcAirTerminalTypeEnum USERDEFINED = new IfcAirTerminalTypeEnum("USERDEFINED");
        public static readonly IfcAirTerminalTypeEnum NOTDEFINED = new IfcAirTerminalTypeEnum("NOTDEFINED");
    }
}
