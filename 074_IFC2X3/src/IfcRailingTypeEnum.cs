using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcRailingTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcRailingTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcRailingTypeEnum(string enumName)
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

        public static readonly IfcRailingTypeEnum USERDEFINED = new IfcRailingTypeEnum("USERDEFINED");
        public static readonly IfcRailingTypeEnum NOTDEFINED = new IfcRailingTypeEnum("NOTDEFINED");
    }
}
