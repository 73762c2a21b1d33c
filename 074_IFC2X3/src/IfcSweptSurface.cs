/*
 * Holds the profile and placement shared by swept surfaces, and writes them as a two-slot STEP
 * Part 21 instance named by the upper-cased runtime type.
 */
using System;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcSweptSurface:IfcSurface
    {
        [Immediate]
        public IfcProfileDef SweptCurve;
        [Immediate]
        public IfcAxis2Placement3D Position;
        public IfcSweptSurface()
        :base()
        {
        }
        /// <summary>
        /// The derived types shown override this method and repeat both blocks rather than calling
        /// it. Edits here therefore do not change their output.
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File)
        {            
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
                    if(this.SweptCurve==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.SweptCurve.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
             p21File.Write("#"+this.SweptCurve.EIN);
            }
            }
        
        
            p21File.Write(",");
            
                    if(this.Position==null)
            {
            p21File.Write("$");
            }
            else
            {
            if (this.Position.IsDerived == true)
            {
                p21File.Write("*");                
            }
            else
            {
             p21File.Write("#"+this.Position.EIN);
            }
            }
        
        
            p21File.Write(")");
            
        }
    }
}
