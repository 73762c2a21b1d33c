/*
 * Writes a flow element type as a STEP Part 21 entity record whose nine positional attributes
 * match those written by its parent, IfcDistributionElementType. Only the leading name differs,
 * and that comes from the runtime type, so this override produces the same record the inherited
 * method would. Null values become $ and derived ones *. OwnerHistory is a #EIN reference, and the
 * rest write themselves.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using EbInstanceModel;

namespace IFC2X3
{  
    //ENTITY IfcDistributionFlowElementType
    public class IfcDistributionFlowElementType : IfcDistributionElementType // Supertypes: IfcDistributionElementType
    {
        //IFC2X3 EntityConstructor
        public IfcDistributionFlowElementType():base(){}

        // WriteToP21
        public override void WriteToP21(StreamWriter p21File)
        {
            // Declared Type
            p21File.Write(this.GetType().Name.ToUpper());
            // For this class the record begins IFCDISTRIBUTIONFLOWELEMENTTYPE(, with ToUpper
            // folding the mixed-case class name into the upper-case keyword.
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

            // ApplicableOccurrence
            if(this.ApplicableOccurrence == null)
                p21File.Write("$");
            else if(this.ApplicableOccurrence.IsDerived)
                p21File.Write("*");
            else
               this.ApplicableOccurrence.WriteToP21(p21File);
            p21File.Write(",");

            // HasPropertySets
            this.HasPropertySets.WriteToP21(p21File);
            // RepresentationMaps, like HasPropertySets, gets no null check, so both must be set
            // before WriteToP21 runs.
            p21File.Write(",");

            // RepresentationMaps
            this.RepresentationMaps.WriteToP21(p21File);
            p21File.Write(",");

            // Tag
            if(this.Tag == null)
                p21File.Write("$");
            else if(this.Tag.IsDerived)
                p21File.Write("*");
            else
               this.Tag.WriteToP21(p21File);
            p21File.Write(",");

            // ElementType
            if(this.ElementType == null)
                p21File.Write("$");
            else if(this.ElementType.IsDerived)
                p21File.Write("*");
            else
               this.ElementType.WriteToP21(p21File);
            // The closing parenthesis follows the ninth value. An instance with only OwnerHistory
            // (EIN 3) and the two collections set gives $,#3,$,$,$,<property sets>,<maps>,$,$
            // inside the parentheses.
            p21File.Write(")");
        }
    } // IfcDistributionFlowElementType
} // IFC2X3
