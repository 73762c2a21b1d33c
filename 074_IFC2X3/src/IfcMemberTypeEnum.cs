using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcMemberTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcMemberTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcMemberTypeEnum(string enumName)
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

        public static readonly IfcMemberTypeEnum USERDEFINED = new IfcMemberTypeEnum("USERDEFINED");
        public static readonly IfcMemberTypeEnum NOTDEFINED = new IfcMemberTypeEnum("NOTDEFINED");
    }
}
