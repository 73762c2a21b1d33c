using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcElectricHeaterTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcElectricHeaterTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcElectricHeaterTypeEnum(string enumName)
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

        public static readonly IfcElectricHeaterTypeEnum USERDEFINED = new IfcElectricHeaterTypeEnum("USERDEFINED");
        public static readonly IfcElectricHeaterTypeEnum NOTDEFINED = new IfcElectricHeaterTypeEnum("NOTDEFINED");
    }
}
