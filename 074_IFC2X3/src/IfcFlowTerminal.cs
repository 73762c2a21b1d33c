using System;
using System.IO;
using System.Linq;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Definition from IAI: IfcFlowTerminal
    /// A flow element that is used to transform fluids into flows that are either consumed by the building (e.g. lighting system) or flows that leave their confinement and provide the modification to the building environment (e.g. sanitary elements). Alternatively, it may be used to transform flows provided from the environment into flows that are managed by a distribution network.
    /// </summary>
    public class IfcFlowTerminal : IfcDistributionFlowElement
    {
        #region Constructor
        public IfcFlowTerminal() : base() { }
        #endregion

        /// <summary>
        /// Writes one STEP record for this terminal: the upper-cased class name, then eight
        /// comma-separated attributes in the order the schema lists them.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
    	    // The keyword is taken from the runtime type, not a fixed string, so an inheriting
    	    // class that keeps this method is written under its own name.
    	    p21File.Write(this.GetType().Name.ToUpper());
      
     	    p21File.Write("(");
            // Each field uses the same three cases: null writes "$", a derived value writes "*",
            // and any other value writes itself.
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
            // Attributes that point to other instances are written as "#" plus EIN. They only
            // resolve if the target's record carries that same number.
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
            // Tag is the final field; keeping the block order fixed keeps each value at the
            // position readers expect.
            if(Tag != null)
    	    {
                if(Tag.IsDerived)
                    p21File.Write("*");
                else
    		        Tag.WriteToP21(p21File);
    	    }
    	    else
                p21File.Write("$");

    
      	    // Only the closing parenthesis is written; ending the record is up to the caller.
      	    p21File.Write(")");
        }
    }
}
