using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcServiceLifeTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcServiceLifeTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcServiceLifeTypeEnum(string enumName)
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

        public static readonly IfcServiceLifeTypeEnum USERDEFINED = new IfcServiceLifeTypeEnum("USERDEFINED");
        public static readonly IfcServiceLifeTypeEnum NOTDEFINED = new IfcServiceLifeTypeEnum("NOTDEFINED");
    }
}
