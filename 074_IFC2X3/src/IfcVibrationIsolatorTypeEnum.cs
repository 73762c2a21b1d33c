using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcVibrationIsolatorTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcVibrationIsolatorTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcVibrationIsolatorTypeEnum(string enumName)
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

        public static readonly IfcVibrationIsolatorTypeEnum USERDEFINED = new IfcVibrationIsolatorTypeEnum("USERDEFINED");
        public static readonly IfcVibrationIsolatorTypeEnum NOTDEFINED = new IfcVibrationIsolatorTypeEnum("NOTDEFINED");
    }
}
