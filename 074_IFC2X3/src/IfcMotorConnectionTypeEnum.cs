using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcMotorConnectionTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcMotorConnectionTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcMotorConnectionTypeEnum(string enumName)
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

        public static readonly IfcMotorConnectionTypeEnum USERDEFINED = new IfcMotorConnectionTypeEnum("USERDEFINED");
        public static readonly IfcMotorConnectionTypeEnum NOTDEFINED = new IfcMotorConnectionTypeEnum("NOTDEFINED");
    }
}
