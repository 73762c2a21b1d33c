using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcDuctSegmentTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcDuctSegmentTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcDuctSegmentTypeEnum(string enumName)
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

        public static readonly IfcDuctSegmentTypeEnum USERDEFINED = new IfcDuctSegmentTypeEnum("USERDEFINED");
        public static readonly IfcDuctSegmentTypeEnum NOTDEFINED = new IfcDuctSegmentTypeEnum("NOTDEFINED");
    }
}
