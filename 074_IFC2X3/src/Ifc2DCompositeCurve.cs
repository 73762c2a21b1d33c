/*
 * Writes a 2D composite curve as one STEP Part 21 record: the upper-cased runtime class name, then
 * the segment list and the SelfIntersect flag inside parentheses.
 */
using System;
using EbInstanceModel;
using System.IO;



namespace IFC2X3
{
public class Ifc2DCompositeCurve : IfcCompositeCurve
{

    public Ifc2DCompositeCurve()
    {
       
    } 

    public override void WriteToP21(StreamWriter p21File)
    {
        p21File.Write(this.GetType().Name.ToUpper());
        p21File.Write("(");
        this.Segments.WriteToP21(p21File);
        p21File.Write(",");
        // The flag becomes $ when unset and * when derived; otherwise it writes its own value.
        if(SelfIntersect==null)
            p21File.Write("$");
        else if (SelfIntersect.IsDerived)
            p21File.Write ("*");
        else 
            SelfIntersect.WriteToP21(p21File);
        p21File.Write(")");
    }

}
}
