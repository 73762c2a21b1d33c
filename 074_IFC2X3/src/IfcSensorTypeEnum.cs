using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcSensorTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcSensorTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcSensorTypeEnum(string enumName)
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

        public static readonly IfcSensorTypeEnum USERDEFINED = new IfcSensorTypeEnum("USERDEFINED");
        public static readonly IfcSensorTypeEnum NOTDEFINED = new IfcSensorTypeEnum("NOTDEFINED");
    }
}
