using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcGlobalOrLocalEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcGlobalOrLocalEnum : BaseType
    {
        private readonly string ename;

        private IfcGlobalOrLocalEnum(string enumName)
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

        public static readonly IfcGlobalOrLocalEnum NOTDEFINED = new IfcGlobalOrLocalEnum("NOTDEFINED");
    }
}
