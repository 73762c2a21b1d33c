using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcTimeSeriesDataTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcTimeSeriesDataTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcTimeSeriesDataTypeEnum(string enumName)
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

        public static readonly IfcTimeSeriesDataTypeEnum USERDEFINED = new IfcTimeSeriesDataTypeEnum("USERDEFINED");
        public static readonly IfcTimeSeriesDataTypeEnum NOTDEFINED = new IfcTimeSeriesDataTypeEnum("NOTDEFINED");
    }
}
