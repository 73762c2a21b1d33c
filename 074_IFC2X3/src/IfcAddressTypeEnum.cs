using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcAddressTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcAddressTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcAddressTypeEnum(string enumName)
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

        public static readonly IfcAddressTypeEnum USERDEFINED = new IfcAddressTypeEnum("USERDEFINED");
        public static readonly IfcAddressTypeEnum NOTDEFINED = new IfcAddressTypeEnum("NOTDEFINED");
    }
}
