using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcRampTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcRampTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcRampTypeEnum(string enumName)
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

        public static readonly IfcRampTypeEnum USERDEFINED = new IfcRampTypeEnum("USERDEFINED");
        public static readonly IfcRampTypeEnum NOTDEFINED = new IfcRampTypeEnum("NOTDEFINED");
    }
}
