using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcInventoryTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcInventoryTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcInventoryTypeEnum(string enumName)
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

        public static readonly IfcInventoryTypeEnum USERDEFINED = new IfcInventoryTypeEnum("USERDEFINED");
        public static readonly IfcInventoryTypeEnum NOTDEFINED = new IfcInventoryTypeEnum("NOTDEFINED");
    }
}
