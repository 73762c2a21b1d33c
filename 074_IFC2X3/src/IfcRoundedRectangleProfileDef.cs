/*
 * Writes a rectangle profile with rounded corners as a Part 21 entity: the five attributes from
 * IfcRectangleProfileDef followed by RoundingRadius, six in all. Up to YDim the layout matches the
 * hollow rectangle profile; only the last attribute differs.
 */
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcRoundedRectangleProfileDef : IfcRectangleProfileDef	
    {
		/// <summary>
		/// RoundingRadius is the only attribute this class adds. It is written sixth and closes the
		/// record.
		/// </summary>
		[Immediate]
		public IfcPositiveLengthMeasure RoundingRadius ;

        #region Methods
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write( GetType().Name.ToUpper() );
            p21File.Write( "(" );

                        if (ProfileType == null)                              p21File.Write("$");
            else if (ProfileType.IsDerived)                        p21File.Write("*");
            else                                               ProfileType.WriteToP21(p21File);
            p21File.Write(",");

                        if (ProfileName == null)                              p21File.Write("$");
            else if (ProfileName.IsDerived)                        p21File.Write("*");
            else                                               ProfileName.WriteToP21(p21File);
            p21File.Write(",");

                        // Position is written as a reference to another instance, not inline. For
                        // example, EIN 7 with a null RoundingRadius gives
                        // IFCROUNDEDRECTANGLEPROFILEDEF(<type>,<name>,#7,<x>,<y>,$).
                        if (Position == null)                              p21File.Write("$");
            else if (Position.IsDerived)                        p21File.Write("*");
            else                                               p21File.Write("#" + Position.EIN);
            p21File.Write(",");

                        if (XDim == null)                              p21File.Write("$");
            else if (XDim.IsDerived)                        p21File.Write("*");
            else                                               XDim.WriteToP21(p21File);
            p21File.Write(",");

                        if (YDim == null)                              p21File.Write("$");
            else if (YDim.IsDerived)                        p21File.Write("*");
            else                                               YDim.WriteToP21(p21File);
            p21File.Write(",");

                        // A null radius still needs its "$", because the attribute count stays at
                        // six whether or not a value is present.
                        if (RoundingRadius == null)                              p21File.Write("$");
            else if (RoundingRadius.IsDerived)                        p21File.Write("*");
            else                                               RoundingRadius.WriteToP21(p21File);
            p21File.Write(")");
        }
        #endregion
    }
}
