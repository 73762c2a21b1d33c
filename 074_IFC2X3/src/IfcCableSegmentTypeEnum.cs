using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcCableSegmentTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcCableSegmentTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcCableSegmentTypeEnum(string enumName)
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

        public static readonly IfcCableSegmentTypeEnum USERDEFINED = new IfcCableSegmentTypeEnum("USERDEFINED");
        public static readonly IfcCableSegmentTypeEnum NOTDEFINED = new IfcCableSegmentTypeEnum("NOTDEFINED");
    }
}
