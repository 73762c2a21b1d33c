using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcColumnTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcColumnTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcColumnTypeEnum(string enumName)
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

        public static readonly IfcColumnTypeEnum USERDEFINED = new IfcColumnTypeEnum("USERDEFINED");
        public static readonly IfcColumnTypeEnum NOTDEFINED = new IfcColumnTypeEnum("NOTDEFINED");
    }
}
