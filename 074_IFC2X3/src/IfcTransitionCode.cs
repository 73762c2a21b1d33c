using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcTransitionCode: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcTransitionCode : BaseType
    {
        private readonly string ename;

        private IfcTransitionCode(string enumName)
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

        public static readonly IfcTransitionCode CONTINUOUS = new IfcTransitionCode("CONTINUOUS");
    }
}
