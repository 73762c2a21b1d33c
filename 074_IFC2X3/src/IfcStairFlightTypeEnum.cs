using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcStairFlightTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcStairFlightTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcStairFlightTypeEnum(string enumName)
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

        public static readonly IfcStairFlightTypeEnum USERDEFINED = new IfcStairFlightTypeEnum("USERDEFINED");
        public static readonly IfcStairFlightTypeEnum NOTDEFINED = new IfcStairFlightTypeEnum("NOTDEFINED");
    }
}
