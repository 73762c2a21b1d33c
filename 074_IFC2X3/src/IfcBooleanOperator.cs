using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcBooleanOperator: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcBooleanOperator : BaseType
    {
        private readonly string ename;

        private IfcBooleanOperator(string enumName)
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

        public static readonly IfcBooleanOperator DIFFERENCE = new IfcBooleanOperator("DIFFERENCE");
    }
}
