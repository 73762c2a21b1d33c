/*
 * Writes a flow controller as a STEP Part 21 entity record of eight positional values, GlobalId
 * through Tag, with the same layout as IfcEnergyConversionDevice and IfcDistributionElement. For
 * each value the null test comes first, then IsDerived, then the actual write, so an unset
 * attribute never reaches its own writer. Entity-valued attributes appear as #EIN references
 * instead of nested records.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using EbInstanceModel;

namespace IFC2X3
{  
    //ENTITY IfcFlowController
    public class IfcFlowController : IfcDistributionFlowElement // Supertypes: IfcDistributionFlowElement
    {
    	
        //IFC2X3 EntityConstructor
        public IfcFlowController():base(){}

        // WriteToP21
        public override void WriteToP21(StreamWriter p21File)
        {
            // Declared Type
            p21File.Write(this.GetType().Name.ToUpper());
            // The runtime type name is used, giving IFCFLOWCONTROLLER( here.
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
            // A comma follows every value but the last, giving exactly seven separators for eight
            // values. Dropping one would shift every later value into the wrong position.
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
            // Trace with every attribute null: IFCFLOWCONTROLLER($,$,$,$,$,$,$,$).
            p21File.Write(")");
        }
    } // IfcFlowController
} // IFC2X3
