using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcAlarmTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcAlarmTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcAlarmTypeEnum(string enumName)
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

        public static readonly IfcAlarmTypeEnum USERDEFINED = new IfcAlarmTypeEnum("USERDEFINED");
        public static readonly IfcAlarmTypeEnum NOTDEFINED = new IfcAlarmTypeEnum("NOTDEFINED");
    }
}
