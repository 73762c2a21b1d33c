using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcChillerTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcChillerTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcChillerTypeEnum(string enumName)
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

        public static readonly IfcChillerTypeEnum USERDEFINED = new IfcChillerTypeEnum("USERDEFINED");
        public static readonly IfcChillerTypeEnum NOTDEFINED = new IfcChillerTypeEnum("NOTDEFINED");
    }
}
