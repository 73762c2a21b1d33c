using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcChangeActionEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcChangeActionEnum : BaseType
    {
        private readonly string ename;

        private IfcChangeActionEnum(string enumName)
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

        public static readonly IfcChangeActionEnum ADDED = new IfcChangeActionEnum("ADDED");
        public static readonly IfcChangeActionEnum NOCHANGE = new IfcChangeActionEnum("NOCHANGE");
    }
}
