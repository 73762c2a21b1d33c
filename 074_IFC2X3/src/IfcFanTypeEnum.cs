using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcFanTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcFanTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcFanTypeEnum(string enumName)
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

        public static readonly IfcFanTypeEnum USERDEFINED = new IfcFanTypeEnum("USERDEFINED");
        public static readonly IfcFanTypeEnum NOTDEFINED = new IfcFanTypeEnum("NOTDEFINED");
    }
}
