/*
 * Writes a distribution element as a single STEP Part 21 entity record of eight positional
 * attributes inherited from IfcElement and its supertypes. Each value goes out in a fixed order. A
 * null value becomes $ and a derived value becomes *. An entity reference becomes #EIN, and any
 * other value writes itself through its own WriteToP21. The class adds no fields of its own.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using EbInstanceModel;

namespace IFC2X3
{  
    //ENTITY IfcDistributionElement
    public class IfcDistributionElement : IfcElement // Supertypes: IfcElement
    {
    	
        //IFC2X3 EntityConstructor
        public IfcDistributionElement():base(){}

        // WriteToP21
        public override void WriteToP21(StreamWriter p21File)
        {
            // Declared Type
            p21File.Write(this.GetType().Name.ToUpper());
            // Trace: GlobalId set, OwnerHistory with EIN 5 and all else null gives
            // IFCDISTRIBUTIONELEMENT(<GlobalId>,#5,$,$,$,$,$,$), with six $ values.
            p21File.Write("(");
                
            // GlobalId
            if(this.GlobalId == null)
                p21File.Write("$");
            else if(this.GlobalId.IsDerived)
                p21File.Write("*");
            else
               this.GlobalId.WriteToP21(p21File);
            p21File.Write(",");

            // OwnerHistory
            if(this.OwnerHistory == null)
                p21File.Write("$");
            else if(this.OwnerHistory.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#"+ OwnerHistory.EIN.ToString());
            p21File.Write(",");

            // Name
            if(this.Name == null)
                p21File.Write("$");
            else if(this.Name.IsDerived)
                p21File.Write("*");
            else
               this.Name.WriteToP21(p21File);
            p21File.Write(",");

            // Description
            if(this.Description == null)
                p21File.Write("$");
            else if(this.Description.IsDerived)
                p21File.Write("*");
            else
               this.Description.WriteToP21(p21File);
            p21File.Write(",");

            // ObjectType
            if(this.ObjectType == null)
                p21File.Write("$");
            else if(this.ObjectType.IsDerived)
                p21File.Write("*");
            else
               this.ObjectType.WriteToP21(p21File);
            p21File.Write(",");

            // ObjectPlacement
            if(this.ObjectPlacement == null)
                p21File.Write("$");
            else if(this.ObjectPlacement.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#"+ ObjectPlacement.EIN.ToString());
            // In each block the null test runs before IsDerived, so a null attribute is never
            // dereferenced. The order of the three branches matters.
            p21File.Write(",");

            // Representation
            if(this.Representation == null)
                p21File.Write("$");
            else if(this.Representation.IsDerived)
                p21File.Write("*");
            else
                p21File.Write("#"+ Representation.EIN.ToString());
            p21File.Write(",");

            // Tag
            if(this.Tag == null)
                p21File.Write("$");
            else if(this.Tag.IsDerived)
                p21File.Write("*");
            else
               this.Tag.WriteToP21(p21File);
            // Tag is the eighth and last attribute, so a closing parenthesis takes the place of
            // the comma. Appending an attribute means turning this into a comma first.
            p21File.Write(")");
        }
    } // IfcDistributionElement
} // IFC2X3
