using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcLoadGroupTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcLoadGroupTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcLoadGroupTypeEnum(string enumName)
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

        public static readonly IfcLoadGroupTypeEnum USERDEFINED = new IfcLoadGroupTypeEnum("USERDEFINED");
        public static readonly IfcLoadGroupTypeEnum NOTDEFINED = new IfcLoadGroupTypeEnum("NOTDEFINED");
    }
}
