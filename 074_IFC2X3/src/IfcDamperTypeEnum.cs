using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcDamperTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcDamperTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcDamperTypeEnum(string enumName)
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

        public static readonly IfcDamperTypeEnum USERDEFINED = new IfcDamperTypeEnum("USERDEFINED");
        public static readonly IfcDamperTypeEnum NOTDEFINED = new IfcDamperTypeEnum("NOTDEFINED");
    }
}
