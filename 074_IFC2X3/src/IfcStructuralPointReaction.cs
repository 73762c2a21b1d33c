/*
 * Writes a structural point reaction as a single STEP Part 21 instance: the upper-cased runtime
 * type name, then nine attributes in a fixed order, inside parentheses and separated by commas.
 * Each attribute is handled the same way. It writes $ when the attribute is unset and * when the
 * value reports IsDerived. Otherwise an entity link becomes # plus the linked object's EIN, and a
 * simple value prints itself through its own WriteToP21. Output runs from the type name to the
 * closing parenthesis, with no instance label or trailing semicolon.
 */
using System;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Declares no fields of its own, so every attribute written below comes from base types.
    /// </summary>
    public class IfcStructuralPointReaction:IfcStructuralReaction
    {
        public IfcStructuralPointReaction()
        :base()
        {
        }
        /// <summary>
        /// Slots are positional: a reader matches the nth comma-separated slot to the nth
        /// attribute. Reordering or removing a block therefore shifts every later value, and an
        /// unset attribute still takes a slot as $. With nothing set the result is
        /// IFCSTRUCTURALPOINTREACTION($,$,$,$,$,$,$,$,$), which is nine slots and eight commas.
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File)
        {            
            // Uses the runtime type rather than a fixed string, so IfcStructuralPointReaction is
            // written as IFCSTRUCTURALPOINTREACTION.
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
                    if(this.GlobalId==null)
            {
            p21File.Write("$");
            }
            else
            {
            // The derived test runs only after the null test, on the value object itself. A value
            // marked derived is written as * even if it holds data.
            if (this.GlobalId.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.GlobalId.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.OwnerHistory==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.OwnerHistory.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
             // Only a reference is written for OwnerHistory, never its contents. ObjectPlacement,
             // Representation and AppliedLoad follow the same # plus EIN pattern.
             p21File.Write("#"+this.OwnerHistory.EIN);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.Name==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.Name.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.Name.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.Description==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.Description.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.Description.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.ObjectType==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.ObjectType.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               this.ObjectType.WriteToP21(p21File);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.ObjectPlacement==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.ObjectPlacement.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
             p21File.Write("#"+this.ObjectPlacement.EIN);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.Representation==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.Representation.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
             p21File.Write("#"+this.Representation.EIN);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.AppliedLoad==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.AppliedLoad.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
             p21File.Write("#"+this.AppliedLoad.EIN);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.GlobalOrLocal==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.GlobalOrLocal.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
               // GlobalOrLocal is a plain value, so its own WriteToP21 decides the text that fills
               // this last slot.
               this.GlobalOrLocal.WriteToP21(p21File);
            }
            }
        
        
            // Closes the attribute list without flushing the writer. If a nested write throws, the
            // text already written stays in the stream.
            p21File.Write(")");
            
        }
    }
}
