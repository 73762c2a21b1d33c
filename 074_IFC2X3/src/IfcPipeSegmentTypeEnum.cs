using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcPipeSegmentTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcPipeSegmentTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcPipeSegmentTypeEnum(string enumName)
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

        public static readonly IfcPipeSegmentTypeEnum USERDEFINED = new IfcPipeSegmentTypeEnum("USERDEFINED");
        public static readonly IfcPipeSegmentTypeEnum NOTDEFINED = new IfcPipeSegmentTypeEnum("NOTDEFINED");
    }
}
