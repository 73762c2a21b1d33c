using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcWindowPanelOperationEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcWindowPanelOperationEnum : BaseType
    {
        private readonly string ename;

        private IfcWindowPanelOperationEnum(string enumName)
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

        public static readonly IfcWindowPanelOperationEnum NOTDEFINED = new IfcWindowPanelOperationEnum("NOTDEFINED");
    }
}
