/*
 * Serialises a fitting occurrence as one STEP Part 21 entity record. WriteToP21 writes the
 * upper-cased runtime class name, then eight inherited attributes in fixed positional order inside
 * parentheses, separated by commas. Each attribute takes one of three forms: "$" when null, "*"
 * when flagged as derived, or else its value. Simple values write themselves through their own
 * WriteToP21, and entity-valued attributes are written as a "#" reference to the other instance's
 * EIN. The attribute properties are only read here, never changed.
 */
using System;
using System.IO;
using System.Linq;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Definition from IAI: IfcFlowFitting
    /// A fitting defines a change in the direction or topology of a distribution flow system.
    /// </summary>
    public class IfcFlowFitting : IfcDistributionFlowElement
    {
        #region Constructor
        public IfcFlowFitting() : base() { }
        #endregion

        /// <summary>
        /// Writes the record body only, with no instance label and no terminating semicolon. Keep
        /// the attribute order as written, because Part 21 readers match values by position and not
        /// by name.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
    	    // Takes the name from the runtime type, so a subclass instance writes its own name.
    	    // For this class the result is IFCFLOWFITTING.
    	    p21File.Write(this.GetType().Name.ToUpper());
      
     	    p21File.Write("(");
            // Null gives "$". IsDerived is checked before the value and gives "*", so a derived
            // GlobalId's content is never written.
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
            // Entity-valued attributes are written as references rather than inline, so an
            // OwnerHistory whose EIN is 12 becomes "#12".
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

    
      	    // Worked example: with only OwnerHistory (EIN 5) and Name set, the output is
      	    // IFCFLOWFITTING($,#5,N,$,$,$,$,$), where N is whatever Name.WriteToP21 writes.
      	    p21File.Write(")");
        }
    }
}
