/*
 * Base for the predefined items: it holds one Name label and writes it as the single slot of a
 * Part 21 record.
 */
using System;
using System.IO;
using EbInstanceModel;
namespace IFC2X3
{
    public class IfcPreDefinedItem : P21Instance
    {
        // Attributes
        [ImmediateAttribute]
        public IfcLabel Name;


        // Constructors
        public IfcPreDefinedItem() { }

        // IFC Methods
        override public void WriteToP21(StreamWriter p21File)
        {
            // Subclasses that add no attributes get the right keyword from this same body, because
            // GetType() reports the runtime type.
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if (Name == null)
                p21File.Write("$");
            else if (Name.IsDerived)
                p21File.Write("*");
            else
                Name.WriteToP21(p21File);
            p21File.Write(")");
        } // WriteToP21

    } // IfcPreDefinedItem
}
