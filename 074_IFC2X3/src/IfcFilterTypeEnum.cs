using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcFilterTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcFilterTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcFilterTypeEnum(string enumName)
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

        public static readonly IfcFilterTypeEnum USERDEFINED = new IfcFilterTypeEnum("USERDEFINED");
        public static readonly IfcFilterTypeEnum NOTDEFINED = new IfcFilterTypeEnum("NOTDEFINED");
    }
}
