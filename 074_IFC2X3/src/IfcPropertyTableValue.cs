/*
 * Writes a table-valued property as a Part 21 entity in this order: Name, Description, the two
 * value lists, Expression, DefiningUnit and DefinedUnit. Scalar and select attributes use the
 * "$"/"*"/own-output choice. The two lists are passed straight to their WriteToP21 with no null or
 * derived test, so the text written for them depends entirely on that method.
 */
using System.IO;
using EbInstanceModel;
using System.Collections.Generic;

namespace IFC2X3
{
    public class IfcPropertyTableValue : IfcSimpleProperty	
    {
		[Immediate]
		public List<IfcValue> DefiningValues ;

		[Immediate]
		public List<IfcValue> DefinedValues ;

		[Immediate]
		public IfcText Expression ;

		[Immediate]
		public IfcUnit DefiningUnit ;

		[Immediate]
		public IfcUnit DefinedUnit ;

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

                        // A reader maps attributes by position alone, so the lists must stay third
                        // and fourth. Moving either list shifts the meaning of every later value.
                        DefiningValues.WriteToP21(p21File);
            p21File.Write(",");

                        DefinedValues.WriteToP21(p21File);
            p21File.Write(",");

                        // Expression is a plain IfcText and is compared to null directly. It sits
                        // between the lists and the units to match the attribute order.
                        if (Expression == null)                              p21File.Write("$");
            else if (Expression.IsDerived)                        p21File.Write("*");
            else                                               Expression.WriteToP21(p21File);
            p21File.Write(",");

                        // DefiningUnit and DefinedUnit are select wrappers checked through Value.
                        // Both wrappers must be non-null even when no unit is given, and an unset
                        // Value writes "$".
                        if (DefiningUnit.Value == null)                              p21File.Write("$");
            else if (DefiningUnit.Value.IsDerived)                        p21File.Write("*");
            else                                               DefiningUnit.WriteToP21(p21File);
            p21File.Write(",");

                        if (DefinedUnit.Value == null)                              p21File.Write("$");
            else if (DefinedUnit.Value.IsDerived)                        p21File.Write("*");
            else                                               DefinedUnit.WriteToP21(p21File);
            p21File.Write(")");
        }
        #endregion
    }
}
