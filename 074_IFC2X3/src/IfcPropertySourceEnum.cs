using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcPropertySourceEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcPropertySourceEnum : BaseType
    {
        private readonly string ename;

        private IfcPropertySourceEnum(string enumName)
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

        public static readonly IfcPropertySourceEnum NOTDEFINED = new IfcPropertySourceEnum("NOTDEFINED");
    }
}
