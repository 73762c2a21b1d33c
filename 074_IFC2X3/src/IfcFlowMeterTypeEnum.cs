using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcFlowMeterTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcFlowMeterTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcFlowMeterTypeEnum(string enumName)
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

        public static readonly IfcFlowMeterTypeEnum USERDEFINED = new IfcFlowMeterTypeEnum("USERDEFINED");
        public static readonly IfcFlowMeterTypeEnum NOTDEFINED = new IfcFlowMeterTypeEnum("NOTDEFINED");
    }
}
