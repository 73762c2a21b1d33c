/*
 * Holds ELEMENT, USERDEFINED and NOTDEFINED as shared static instances, and the private
 * constructor prevents any other value from existing. Each instance returns its bare name from
 * ToString and writes its dotted token from WriteToP21.
 */
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcElementCompositionEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcElementCompositionEnum : BaseType
    {
        private readonly string ename;

        private IfcElementCompositionEnum(string enumName)
        {
            this.ename = enumName;
        }

        public override void WriteToP21(System.IO.StreamWriter writer)
        {
            // ELEMENT is written as .ELEMENT., and the caller supplies any separator around it.
            writer.Write("." + this.ename + ".");
        }

        public override string ToString()
        {
            return this.ename;
        }

        public static readonly IfcElementCompositionEnum ELEMENT = new IfcElementCompositionEnum("ELEMENT");
        public static readonly IfcElementCompositionEnum USERDEFINED = new IfcElementCompositionEnum("USERDEFINED");
        public static readonly IfcElementCompositionEnum NOTDEFINED = new IfcElementCompositionEnum("NOTDEFINED");
    }
}
