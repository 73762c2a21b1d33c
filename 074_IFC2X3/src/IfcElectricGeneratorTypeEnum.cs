using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcElectricGeneratorTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcElectricGeneratorTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcElectricGeneratorTypeEnum(string enumName)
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

        public static readonly IfcElectricGeneratorTypeEnum USERDEFINED = new IfcElectricGeneratorTypeEnum("USERDEFINED");
        public static readonly IfcElectricGeneratorTypeEnum NOTDEFINED = new IfcElectricGeneratorTypeEnum("NOTDEFINED");
    }
}
