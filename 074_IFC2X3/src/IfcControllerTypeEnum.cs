using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcControllerTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcControllerTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcControllerTypeEnum(string enumName)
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

        public static readonly IfcControllerTypeEnum USERDEFINED = new IfcControllerTypeEnum("USERDEFINED");
        public static readonly IfcControllerTypeEnum NOTDEFINED = new IfcControllerTypeEnum("NOTDEFINED");
    }
}
