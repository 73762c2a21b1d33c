/*
 * Writes a styled representation as a single STEP Part 21 instance: the upper-cased runtime type
 * name, then four inherited attributes in parentheses. ContextOfItems is a # reference. The
 * identifier and type are self-printing values with $ and * handling. Items fills the final slot
 * through its own writer.
 */
using System;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcStyledRepresentation:IfcStyleModel
    {
        public IfcStyledRepresentation()
        :base()
        {
        }
        public override void WriteToP21(System.IO.StreamWriter p21File)
        {            
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
                    if(this.ContextOfItems==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.ContextOfItems.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
             // Only the context's EIN is written, not its contents.
             p21File.Write("#"+this.ContextOfItems.EIN);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.RepresentationIdentifier==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.RepresentationIdentifier.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.RepresentationIdentifier.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.RepresentationType==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.RepresentationType.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.RepresentationType.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            // Items has no $ or * branch, so the text of the fourth slot comes wholly from its own
            // WriteToP21.
            this.Items.WriteToP21(p21File);
            // Closes the list right after Items, with no trailing comma.
            p21File.Write(")");
            
        }
    }
}
