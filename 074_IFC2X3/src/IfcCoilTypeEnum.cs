using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcCoilTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcCoilTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcCoilTypeEnum(string enumName)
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

        public static readonly IfcCoilTypeEnum USERDEFINED = new IfcCoilTypeEnum("USERDEFINED");
        public static readonly IfcCoilTypeEnum NOTDEFINED = new IfcCoilTypeEnum("NOTDEFINED");
    }
}
