using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcCableCarrierSegmentTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcCableCarrierSegmentTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcCableCarrierSegmentTypeEnum(string enumName)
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

        public static readonly IfcCableCarrierSegmentTypeEnum USERDEFINED = new IfcCableCarrierSegmentTypeEnum("USERDEFINED");
        public static readonly IfcCableCarrierSegmentTypeEnum NOTDEFINED = new IfcCableCarrierSegmentTypeEnum("NOTDEFINED");
    }
}
