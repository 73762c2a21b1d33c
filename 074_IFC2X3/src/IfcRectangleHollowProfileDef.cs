/*
 * Emits a hollow rectangular profile as a Part 21 entity. It first writes the five inherited
 * attributes, ProfileType, ProfileName, Position, XDim and YDim, and then its own WallThickness
 * and two fillet radii. Every attribute goes through the same three-way choice of "$", "*" or its
 * own output. Position is a reference to another instance, so it is written as "#" plus its EIN
 * instead of inline.
 */
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcRectangleHollowProfileDef : IfcRectangleProfileDef	
    {
		/// <summary>
		/// Each of these measures is compared to null, so any can be left out. For example, a
		/// profile with no fillets ends with ",&lt;wall&gt;,$,$)".
		/// </summary>
		[Immediate]
		public IfcPositiveLengthMeasure WallThickness ;

		[Immediate]
		public IfcPositiveLengthMeasure InnerFilletRadius ;

		[Immediate]
		public IfcPositiveLengthMeasure OuterFilletRadius ;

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

                        // Only the instance number of Position is written: an EIN of 42 produces
                        // "#42". The referenced placement has to appear elsewhere in the same
                        // output under that number for the reference to resolve. The null and
                        // derived checks run first, so they take precedence over the reference.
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

                        // The subclass's own attributes follow the inherited ones as positions six
                        // to eight. Reordering any block changes how a reader interprets every
                        // later value.
                        if (WallThickness == null)                              p21File.Write("$");
            else if (WallThickness.IsDerived)                        p21File.Write("*");
            else                                               WallThickness.WriteToP21(p21File);
            p21File.Write(",");

                        if (InnerFilletRadius == null)                              p21File.Write("$");
            else if (InnerFilletRadius.IsDerived)                        p21File.Write("*");
            else                                               InnerFilletRadius.WriteToP21(p21File);
            p21File.Write(",");

                        if (OuterFilletRadius == null)                              p21File.Write("$");
            else if (OuterFilletRadius.IsDerived)                        p21File.Write("*");
            else                                               OuterFilletRadius.WriteToP21(p21File);
            p21File.Write(")");
        }
        #endregion
    }
}
