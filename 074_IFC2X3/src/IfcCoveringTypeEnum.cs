using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcCoveringTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcCoveringTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcCoveringTypeEnum(string enumName)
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

        public static readonly IfcCoveringTypeEnum USERDEFINED = new IfcCoveringTypeEnum("USERDEFINED");
        public static readonly IfcCoveringTypeEnum NOTDEFINED = new IfcCoveringTypeEnum("NOTDEFINED");
    }
}
