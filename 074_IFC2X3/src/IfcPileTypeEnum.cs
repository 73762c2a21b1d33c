using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcPileTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcPileTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcPileTypeEnum(string enumName)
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

        public static readonly IfcPileTypeEnum USERDEFINED = new IfcPileTypeEnum("USERDEFINED");
        public static readonly IfcPileTypeEnum NOTDEFINED = new IfcPileTypeEnum("NOTDEFINED");
    }
}
