using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcCostScheduleTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcCostScheduleTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcCostScheduleTypeEnum(string enumName)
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

        public static readonly IfcCostScheduleTypeEnum USERDEFINED = new IfcCostScheduleTypeEnum("USERDEFINED");
        public static readonly IfcCostScheduleTypeEnum NOTDEFINED = new IfcCostScheduleTypeEnum("NOTDEFINED");
    }
}
