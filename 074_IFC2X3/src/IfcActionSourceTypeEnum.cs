using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcActionSourceTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcActionSourceTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcActionSourceTypeEnum(string enumName)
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

        public static readonly IfcActionSourceTypeEnum USERDEFINED = new IfcActionSourceTypeEnum("USERDEFINED");
        public static readonly IfcActionSourceTypeEnum NOTDEFINED = new IfcActionSourceTypeEnum("NOTDEFINED");
    }
}
