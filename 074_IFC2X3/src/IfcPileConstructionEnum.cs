using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcPileConstructionEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcPileConstructionEnum : BaseType
    {
        private readonly string ename;

        private IfcPileConstructionEnum(string enumName)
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

        public static readonly IfcPileConstructionEnum NOTDEFINED = new IfcPileConstructionEnum("NOTDEFINED");
    }
}
