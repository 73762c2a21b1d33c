using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcTimeSeriesScheduleTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcTimeSeriesScheduleTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcTimeSeriesScheduleTypeEnum(string enumName)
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

        public static readonly IfcTimeSeriesScheduleTypeEnum USERDEFINED = new IfcTimeSeriesScheduleTypeEnum("USERDEFINED");
        public static readonly IfcTimeSeriesScheduleTypeEnum NOTDEFINED = new IfcTimeSeriesScheduleTypeEnum("NOTDEFINED");
    }
}
