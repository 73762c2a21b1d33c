/*
 * Writes a moving-device occurrence as a single Part 21 record: the class name in capitals
 * followed by a parenthesised, comma-separated list of eight attributes. Every attribute slot is
 * filled. An unset attribute becomes "$", a derived one "*", a set simple value is delegated to
 * its own WriteToP21, and OwnerHistory, ObjectPlacement and Representation are emitted as "#" plus
 * the referenced instance's EIN. The slot order matches the order of the entity's attributes and
 * must not be rearranged.
 */
using System;
using System.IO;
using System.Linq;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Definition from IAI: IfcFlowMovingDevice
    /// A distribution flow element that is used to exert a mechanical force on a flow thus causing its movement.
    /// </summary>
    public class IfcFlowMovingDevice : IfcDistributionFlowElement
    {
        #region Constructor
        /// <summary>
        /// Adds nothing of its own; any attribute initial state comes from the base constructor.
        /// </summary>
        public IfcFlowMovingDevice() : base() { }
        #endregion

        /// <summary>
        /// Writes the entity body without a leading instance label or a trailing semicolon.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
    	    // For this class the runtime name upper-cases to IFCFLOWMOVINGDEVICE.
    	    p21File.Write(this.GetType().Name.ToUpper());
      
     	    // Opens the attribute list. Each later attribute is preceded by exactly one comma,
     	    // giving eight slots separated by seven commas.
     	    p21File.Write("(");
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
            // A reference is written from the referenced object's EIN alone, e.g. EIN 3 gives
            // "#3"; that instance's own attributes are not written here.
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
            // Same reference rule as OwnerHistory: "$" if null, "*" if derived, otherwise "#"
            // followed by EIN.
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

    
      	    // Closes the list. Even when every attribute is null, the record is complete:
      	    // IFCFLOWMOVINGDEVICE($,$,$,$,$,$,$,$).
      	    p21File.Write(")");
        }
    }
}
