using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcElectricApplianceTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcElectricApplianceTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcElectricApplianceTypeEnum(string enumName)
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

        public static readonly IfcElectricApplianceTypeEnum USERDEFINED = new IfcElectricApplianceTypeEnum("USERDEFINED");
        public static readonly IfcElectricApplianceTypeEnum NOTDEFINED = new IfcElectricApplianceTypeEnum("NOTDEFINED");
    }
}
