using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcTransportElementTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcTransportElementTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcTransportElementTypeEnum(string enumName)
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

        public static readonly IfcTransportElementTypeEnum USERDEFINED = new IfcTransportElementTypeEnum("USERDEFINED");
        public static readonly IfcTransportElementTypeEnum NOTDEFINED = new IfcTransportElementTypeEnum("NOTDEFINED");
    }
}
