using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcActionTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcActionTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcActionTypeEnum(string enumName)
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

        public static readonly IfcActionTypeEnum USERDEFINED = new IfcActionTypeEnum("USERDEFINED");
        public static readonly IfcActionTypeEnum NOTDEFINED = new IfcActionTypeEnum("NOTDEFINED");
    }
}
