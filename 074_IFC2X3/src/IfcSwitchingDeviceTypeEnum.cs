using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcSwitchingDeviceTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcSwitchingDeviceTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcSwitchingDeviceTypeEnum(string enumName)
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

        public static readonly IfcSwitchingDeviceTypeEnum USERDEFINED = new IfcSwitchingDeviceTypeEnum("USERDEFINED");
        public static readonly IfcSwitchingDeviceTypeEnum NOTDEFINED = new IfcSwitchingDeviceTypeEnum("NOTDEFINED");
    }
}
