/*
 * Writes a slippage connection condition as one Part 21 instance: the upper-cased runtime type
 * name, then Name, SlippageX, SlippageY and SlippageZ in parentheses, each written as '$' when
 * null, '*' when derived, or otherwise its own value.
 */
using EbInstanceModel;
using System.IO;

namespace IFC2X3
{
    public class IfcSlippageConnectionCondition : IfcStructuralConnectionCondition
    {
        [ImmediateAttribute]
        public IfcLengthMeasure SlippageX;
        [ImmediateAttribute]
        public IfcLengthMeasure SlippageY;
        [ImmediateAttribute]
        public IfcLengthMeasure SlippageZ;
        public IfcSlippageConnectionCondition() : base() { }
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            if ((Name == null))  p21File.Write("$");
            else if ((Name.IsDerived))  p21File.Write("*");
            else Name.WriteToP21(p21File);
            p21File.Write(",");
            // The three slippage lengths stay in X, Y, Z order; with Name and SlippageY unset the
            // output reads 'IFCSLIPPAGECONNECTIONCONDITION($,x,$,z)', where x and z are the
            // written values.
            if ((SlippageX == null))  p21File.Write("$");
            else if ((SlippageX.IsDerived))  p21File.Write("*");
            else SlippageX.WriteToP21(p21File);
            p21File.Write(",");
            if ((SlippageY == null))  p21File.Write("$");
            else if ((SlippageY.IsDerived))  p21File.Write("*");
            else SlippageY.WriteToP21(p21File);
            p21File.Write(",");
            if ((SlippageZ == null))  p21File.Write("$");
            else if ((SlippageZ.IsDerived))  p21File.Write("*");
            else SlippageZ.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}
