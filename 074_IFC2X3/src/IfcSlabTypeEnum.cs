using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcSlabTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcSlabTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcSlabTypeEnum(string enumName)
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

        public static readonly IfcSlabTypeEnum USERDEFINED = new IfcSlabTypeEnum("USERDEFINED");
        public static readonly IfcSlabTypeEnum NOTDEFINED = new IfcSlabTypeEnum("NOTDEFINED");
    }
}
