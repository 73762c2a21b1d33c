using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcSIPrefix: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcSIPrefix : BaseType
    {
        private readonly string ename;

        private IfcSIPrefix(string enumName)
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

        public static readonly IfcSIPrefix MILLI = new IfcSIPrefix("MILLI");
    }
}
