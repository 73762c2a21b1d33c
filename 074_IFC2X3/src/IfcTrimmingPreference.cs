using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcTrimmingPreference: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcTrimmingPreference : BaseType
    {
        private readonly string ename;

        private IfcTrimmingPreference(string enumName)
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

        public static readonly IfcTrimmingPreference CARTESIAN = new IfcTrimmingPreference("CARTESIAN");
    }
}
