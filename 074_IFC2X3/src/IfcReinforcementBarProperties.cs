/*
 * Writes reinforcing-bar properties as a Part 21 entity with six attributes of its own, in the
 * order TotalCrossSectionArea, SteelGrade, BarSurface, EffectiveDepth, NominalBarDiameter,
 * BarCount. The class derives directly from P21Instance. Every attribute is a field compared to
 * null, so each can be left out as "$" or marked derived as "*" on its own.
 */
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcReinforcementBarProperties :  P21Instance	
    {
		[Immediate]
		public IfcAreaMeasure TotalCrossSectionArea ;

		[Immediate]
		public IfcLabel SteelGrade ;

		/// <summary>
		/// BarSurface is compared to null like the measures, so an unset surface writes "$". When
		/// it is set, its own WriteToP21 writes the value.
		/// </summary>
		[Immediate]
		public IfcReinforcingBarSurfaceEnum BarSurface ;

		[Immediate]
		public IfcLengthMeasure EffectiveDepth ;

		[Immediate]
		public IfcPositiveLengthMeasure NominalBarDiameter ;

		[Immediate]
		public IfcCountMeasure BarCount ;

        #region Methods
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write( GetType().Name.ToUpper() );
            p21File.Write( "(" );

                        // Example: with only SteelGrade and BarCount set, the output is
                        // IFCREINFORCEMENTBARPROPERTIES($,<grade>,$,$,$,<count>).
                        if (TotalCrossSectionArea == null)                              p21File.Write("$");
            else if (TotalCrossSectionArea.IsDerived)                        p21File.Write("*");
            else                                               TotalCrossSectionArea.WriteToP21(p21File);
            p21File.Write(",");

                        if (SteelGrade == null)                              p21File.Write("$");
            else if (SteelGrade.IsDerived)                        p21File.Write("*");
            else                                               SteelGrade.WriteToP21(p21File);
            p21File.Write(",");

                        if (BarSurface == null)                              p21File.Write("$");
            else if (BarSurface.IsDerived)                        p21File.Write("*");
            else                                               BarSurface.WriteToP21(p21File);
            p21File.Write(",");

                        if (EffectiveDepth == null)                              p21File.Write("$");
            else if (EffectiveDepth.IsDerived)                        p21File.Write("*");
            else                                               EffectiveDepth.WriteToP21(p21File);
            p21File.Write(",");

                        if (NominalBarDiameter == null)                              p21File.Write("$");
            else if (NominalBarDiameter.IsDerived)                        p21File.Write("*");
            else                                               NominalBarDiameter.WriteToP21(p21File);
            p21File.Write(",");

                        // BarCount is the final attribute, so its output is followed by ")"
                        // instead of a comma.
                        if (BarCount == null)                              p21File.Write("$");
            else if (BarCount.IsDerived)                        p21File.Write("*");
            else                                               BarCount.WriteToP21(p21File);
            p21File.Write(")");
        }
        #endregion
    }
}
