using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcLayerSetDirectionEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcLayerSetDirectionEnum : BaseType
    {
        private readonly string ename;

        private IfcLayerSetDirectionEnum(string enumName)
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

        public static readonly IfcLayerSetDirectionEnum NOTDEFINED = new IfcLayerSetDirectionEnum("NOTDEFINED");
    }
}
