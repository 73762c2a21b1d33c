using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcPlateTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcPlateTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcPlateTypeEnum(string enumName)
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

        public static readonly IfcPlateTypeEnum USERDEFINED = new IfcPlateTypeEnum("USERDEFINED");
        public static readonly IfcPlateTypeEnum NOTDEFINED = new IfcPlateTypeEnum("NOTDEFINED");
    }
}
