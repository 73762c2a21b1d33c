using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcThermalLoadTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcThermalLoadTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcThermalLoadTypeEnum(string enumName)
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

        public static readonly IfcThermalLoadTypeEnum USERDEFINED = new IfcThermalLoadTypeEnum("USERDEFINED");
        public static readonly IfcThermalLoadTypeEnum NOTDEFINED = new IfcThermalLoadTypeEnum("NOTDEFINED");
    }
}
