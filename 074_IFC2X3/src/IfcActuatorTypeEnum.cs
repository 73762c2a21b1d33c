using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcActuatorTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcActuatorTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcActuatorTypeEnum(string enumName)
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

        public static readonly IfcActuatorTypeEnum USERDEFINED = new IfcActuatorTypeEnum("USERDEFINED");
        public static readonly IfcActuatorTypeEnum NOTDEFINED = new IfcActuatorTypeEnum("NOTDEFINED");
    }
}
