using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcValveTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcValveTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcValveTypeEnum(string enumName)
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

        public static readonly IfcValveTypeEnum USERDEFINED = new IfcValveTypeEnum("USERDEFINED");
        public static readonly IfcValveTypeEnum NOTDEFINED = new IfcValveTypeEnum("NOTDEFINED");
    }
}
