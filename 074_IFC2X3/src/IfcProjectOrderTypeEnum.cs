using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcProjectOrderTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcProjectOrderTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcProjectOrderTypeEnum(string enumName)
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

        public static readonly IfcProjectOrderTypeEnum USERDEFINED = new IfcProjectOrderTypeEnum("USERDEFINED");
        public static readonly IfcProjectOrderTypeEnum NOTDEFINED = new IfcProjectOrderTypeEnum("NOTDEFINED");
    }
}
