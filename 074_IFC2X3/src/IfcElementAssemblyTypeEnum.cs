using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcElementAssemblyTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcElementAssemblyTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcElementAssemblyTypeEnum(string enumName)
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

        public static readonly IfcElementAssemblyTypeEnum NOTDEFINED = new IfcElementAssemblyTypeEnum("NOTDEFINED");
        public static readonly IfcElementAssemblyTypeEnum USERDEFINED = new IfcElementAssemblyTypeEnum("USERDEFINED");
    }
}
