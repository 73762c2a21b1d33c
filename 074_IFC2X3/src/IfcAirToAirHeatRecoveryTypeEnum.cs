using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcAirToAirHeatRecoveryTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcAirToAirHeatRecoveryTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcAirToAirHeatRecoveryTypeEnum(string enumName)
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

        public static readonly IfcAirToAirHeatRecoveryTypeEnum USERDEFINED = new IfcAirToAirHeatRecoveryTypeEnum("USERDEFINED");
        public static readonly IfcAirToAirHeatRecoveryTypeEnum NOTDEFINED = new IfcAirToAirHeatRecoveryTypeEnum("NOTDEFINED");
    }
}
