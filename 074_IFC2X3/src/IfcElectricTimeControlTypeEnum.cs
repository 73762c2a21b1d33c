using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcElectricTimeControlTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcElectricTimeControlTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcElectricTimeControlTypeEnum(string enumName)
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

        public static readonly IfcElectricTimeControlTypeEnum USERDEFINED = new IfcElectricTimeControlTypeEnum("USERDEFINED");
        public static readonly IfcElectricTimeControlTypeEnum NOTDEFINED = new IfcElectricTimeControlTypeEnum("NOTDEFINED");
    }
}
