/*
 * Models a control element in the distribution hierarchy and writes it as one STEP Part 21 entity
 * record. It adds an optional ControlElementId and an inverse list of IfcRelFlowControlElements to
 * the inherited element fields. WriteToP21 emits the eight inherited attributes and then
 * ControlElementId as the ninth value. The inverse list stays in memory and never appears in the
 * record.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using EbInstanceModel;

namespace IFC2X3
{  
    //ENTITY IfcDistributionControlElement
    public class IfcDistributionControlElement : IfcDistributionElement // Supertypes: IfcDistributionElement
    {
        [ImmediateAttribute]
        public IfcIdentifier ControlElementId; //OPTIONAL, 
        /// <summary>
        /// Inverse side of the flow-control relationship, declared as a set of zero or one.
        /// WriteToP21 never reads it, so changes here do not alter the output.
        /// </summary>
        [InverseAttribute]
        public List<IfcRelFlowControlElements> AssignedToFlowElement; //SET [0:1] OF 
    	
        //IFC2X3 EntityConstructor
        public IfcDistributionControlElement():base(){}

        // WriteToP21
        public override void WriteToP21(StreamWriter p21File)
        {
            // Declared Type
            p21File.Write(this.GetType().Name.ToUpper());
            // GetType() gives the runtime type, so a subclass that does not override this method
            // still writes its own upper-cased name with this nine-value list. For this class the
            // record starts IFCDISTRIBUTIONCONTROLELEMENT(.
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
            // Entity-valued attributes are written as a #EIN reference rather than inline, so
            // OwnerHistory must already have its instance number. An EIN of 12 gives #12.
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
            p21File.Write(",");

            // ControlElementId
            if(this.ControlElementId == null)
                p21File.Write("$");
            else if(this.ControlElementId.IsDerived)
                p21File.Write("*");
            else
               this.ControlElementId.WriteToP21(p21File);
            // Part 21 values are positional, so ControlElementId must stay last. The method writes
            // no instance number, semicolon or newline around the record.
            p21File.Write(")");
        }
    } // IfcDistributionControlElement
} // IFC2X3
