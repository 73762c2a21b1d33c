using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcCompressorTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcCompressorTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcCompressorTypeEnum(string enumName)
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

        public static readonly IfcCompressorTypeEnum USERDEFINED = new IfcCompressorTypeEnum("USERDEFINED");
        public static readonly IfcCompressorTypeEnum NOTDEFINED = new IfcCompressorTypeEnum("NOTDEFINED");
    }
}
