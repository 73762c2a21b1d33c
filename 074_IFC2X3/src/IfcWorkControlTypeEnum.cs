using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcWorkControlTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcWorkControlTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcWorkControlTypeEnum(string enumName)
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

        public static readonly IfcWorkControlTypeEnum USERDEFINED = new IfcWorkControlTypeEnum("USERDEFINED");
        public static readonly IfcWorkControlTypeEnum NOTDEFINED = new IfcWorkControlTypeEnum("NOTDEFINED");
    }
}
