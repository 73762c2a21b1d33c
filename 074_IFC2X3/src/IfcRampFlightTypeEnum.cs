using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcRampFlightTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcRampFlightTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcRampFlightTypeEnum(string enumName)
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

        public static readonly IfcRampFlightTypeEnum USERDEFINED = new IfcRampFlightTypeEnum("USERDEFINED");
        public static readonly IfcRampFlightTypeEnum NOTDEFINED = new IfcRampFlightTypeEnum("NOTDEFINED");
    }
}
