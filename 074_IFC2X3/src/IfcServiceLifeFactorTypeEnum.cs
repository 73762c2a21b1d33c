using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcServiceLifeFactorTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcServiceLifeFactorTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcServiceLifeFactorTypeEnum(string enumName)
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

        public static readonly IfcServiceLifeFactorTypeEnum USERDEFINED = new IfcServiceLifeFactorTypeEnum("USERDEFINED");
        public static readonly IfcServiceLifeFactorTypeEnum NOTDEFINED = new IfcServiceLifeFactorTypeEnum("NOTDEFINED");
    }
}
