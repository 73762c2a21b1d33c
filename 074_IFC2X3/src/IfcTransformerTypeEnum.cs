using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcTransformerTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcTransformerTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcTransformerTypeEnum(string enumName)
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

        public static readonly IfcTransformerTypeEnum USERDEFINED = new IfcTransformerTypeEnum("USERDEFINED");
        public static readonly IfcTransformerTypeEnum NOTDEFINED = new IfcTransformerTypeEnum("NOTDEFINED");
    }
}
