using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcPumpTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcPumpTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcPumpTypeEnum(string enumName)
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

        public static readonly IfcPumpTypeEnum USERDEFINED = new IfcPumpTypeEnum("USERDEFINED");
        public static readonly IfcPumpTypeEnum NOTDEFINED = new IfcPumpTypeEnum("NOTDEFINED");
    }
}
