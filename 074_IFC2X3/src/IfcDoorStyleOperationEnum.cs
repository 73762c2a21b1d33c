using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcDoorStyleOperationEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcDoorStyleOperationEnum : BaseType
    {
        private readonly string ename;

        private IfcDoorStyleOperationEnum(string enumName)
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

        public static readonly IfcDoorStyleOperationEnum NOTDEFINED = new IfcDoorStyleOperationEnum("NOTDEFINED");
    }
}
