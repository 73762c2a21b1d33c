using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcSectionTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcSectionTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcSectionTypeEnum(string enumName)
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

        public static readonly IfcSectionTypeEnum USERDEFINED = new IfcSectionTypeEnum("USERDEFINED");
        public static readonly IfcSectionTypeEnum NOTDEFINED = new IfcSectionTypeEnum("NOTDEFINED");
    }
}
