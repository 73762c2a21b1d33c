using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcDerivedUnitEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcDerivedUnitEnum : BaseType
    {
        private readonly string ename;

        private IfcDerivedUnitEnum(string enumName)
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

        public static readonly IfcDerivedUnitEnum NOTDEFINED = new IfcDerivedUnitEnum("NOTDEFINED");
    }
}
