using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcCondenserTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcCondenserTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcCondenserTypeEnum(string enumName)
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

        public static readonly IfcCondenserTypeEnum USERDEFINED = new IfcCondenserTypeEnum("USERDEFINED");
        public static readonly IfcCondenserTypeEnum NOTDEFINED = new IfcCondenserTypeEnum("NOTDEFINED");
    }
}
