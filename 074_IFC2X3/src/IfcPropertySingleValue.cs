/*
 * Serializes a property holding one value and an optional unit as a STEP physical-file (Part 21)
 * entity body. It writes the upper-cased class name and then, in parentheses and comma separated,
 * the inherited Name and Description followed by NominalValue and Unit. Each attribute becomes "$"
 * when absent, "*" when flagged derived, or the text from its own WriteToP21.
 */
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcPropertySingleValue : IfcSimpleProperty	
    {
		/// <summary>
		/// NominalValue and Unit are tested through their Value member rather than compared to
		/// null. The wrapper objects must therefore exist before WriteToP21 runs, and an unset
		/// Value is what yields "$".
		/// </summary>
		[Immediate]
		public IfcValue NominalValue ;

		[Immediate]
		public IfcUnit Unit ;

        #region Methods
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write( GetType().Name.ToUpper() );
            p21File.Write( "(" );

                        if (Name == null)                              p21File.Write("$");
            else if (Name.IsDerived)                        p21File.Write("*");
            else                                               Name.WriteToP21(p21File);
            p21File.Write(",");

                        if (Description == null)                              p21File.Write("$");
            else if (Description.IsDerived)                        p21File.Write("*");
            else                                               Description.WriteToP21(p21File);
            p21File.Write(",");

                        // Example: Name set, Description null, NominalValue set and Unit.Value
                        // null gives IFCPROPERTYSINGLEVALUE(<name>,$,<value>,$).
                        if (NominalValue.Value == null)                              p21File.Write("$");
            else if (NominalValue.Value.IsDerived)                        p21File.Write("*");
            else                                               NominalValue.WriteToP21(p21File);
            p21File.Write(",");

                        if (Unit.Value == null)                              p21File.Write("$");
            else if (Unit.Value.IsDerived)                        p21File.Write("*");
            else                                               Unit.WriteToP21(p21File);
            p21File.Write(")");
        }
        #endregion
    }
}
