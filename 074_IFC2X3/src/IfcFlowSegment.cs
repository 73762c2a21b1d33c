/*
 * Emits a flow segment occurrence in STEP Part 21 form. The capitalised class name is followed by
 * eight positional attributes in parentheses. Each slot is resolved in the same way. Null becomes
 * "$". A value marked IsDerived becomes "*" regardless of its content. Other simple values write
 * themselves, and the three entity-valued attributes become "#" and the target's EIN. No state is
 * kept between calls, so writing the same object twice gives identical text.
 */
using System;
using System.IO;
using System.Linq;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Definition from IAI: IfcFlowSegment
    /// A distribution flow element that is used to convey a flow from one point to another.
    /// </summary>
    public class IfcFlowSegment : IfcDistributionFlowElement
    {
        #region Constructor
        public IfcFlowSegment() : base() { }
        #endregion

        /// <summary>
        /// Writes the record body only, with no instance label or semicolon. Positions are
        /// significant to readers, so adding or moving an attribute shifts every value after it.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
    	    // For this class the runtime name upper-cases to IFCFLOWSEGMENT.
    	    p21File.Write(this.GetType().Name.ToUpper());
      
     	    p21File.Write("(");
            // The derived check happens only after the null check, so a null attribute is always
            // "$", never "*".
            if(GlobalId != null)
    	    {
                if(GlobalId.IsDerived)
                    p21File.Write("*");
                else
    		        GlobalId.WriteToP21(p21File);
    	    }
    	    else
                p21File.Write("$");

    
       	    p21File.Write(",");
            if(OwnerHistory != null)
    	    {
                if (OwnerHistory.IsDerived)
                    p21File.Write("*");
                else
                    p21File.Write("#" + OwnerHistory.EIN.ToString());
    	    }
    	    else
                p21File.Write("$");

    
       	    p21File.Write(",");
            if(Name != null)
    	    {
                if(Name.IsDerived)
                    p21File.Write("*");
                else
    		        Name.WriteToP21(p21File);
    	    }
    	    else
                p21File.Write("$");

    
       	    p21File.Write(",");
            if(Description != null)
    	    {
                if(Description.IsDerived)
                    p21File.Write("*");
                else
    		        Description.WriteToP21(p21File);
    	    }
    	    else
                p21File.Write("$");

    
       	    p21File.Write(",");
            if(ObjectType != null)
    	    {
                if(ObjectType.IsDerived)
                    p21File.Write("*");
                else
    		        ObjectType.WriteToP21(p21File);
    	    }
    	    else
                p21File.Write("$");

    
       	    p21File.Write(",");
            // Placement is referenced, not embedded: an ObjectPlacement with EIN 40 becomes "#40".
            if(ObjectPlacement != null)
    	    {
                if (ObjectPlacement.IsDerived)
                    p21File.Write("*");
                else
                    p21File.Write("#" + ObjectPlacement.EIN.ToString());
    	    }
    	    else
                p21File.Write("$");

    
       	    p21File.Write(",");
            // Representation follows the same reference form as ObjectPlacement and OwnerHistory.
            if(Representation != null)
    	    {
                if (Representation.IsDerived)
                    p21File.Write("*");
                else
                    p21File.Write("#" + Representation.EIN.ToString());
    	    }
    	    else
                p21File.Write("$");

    
       	    p21File.Write(",");
            if(Tag != null)
    	    {
                if(Tag.IsDerived)
                    p21File.Write("*");
                else
    		        Tag.WriteToP21(p21File);
    	    }
    	    else
                p21File.Write("$");

    
      	    // Example with GlobalId derived and Tag set: IFCFLOWSEGMENT(*,$,$,$,$,$,$,T), where T
      	    // is whatever Tag.WriteToP21 writes.
      	    p21File.Write(")");
        }
    }
}
