using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcProtectiveDeviceTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcProtectiveDeviceTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcProtectiveDeviceTypeEnum(string enumName)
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

        public static readonly IfcProtectiveDeviceTypeEnum USERDEFINED = new IfcProtectiveDeviceTypeEnum("USERDEFINED");
        public static readonly IfcProtectiveDeviceTypeEnum NOTDEFINED = new IfcProtectiveDeviceTypeEnum("NOTDEFINED");
    }
}
