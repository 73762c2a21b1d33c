/*
 * Holds one sound level entry, made of a time series, a frequency and a single derived measure,
 * and writes it as a STEP Part 21 instance. The four inherited attributes come before the three
 * local ones. The name and parenthesised list are the only output: nothing is written before the
 * name or after the closing parenthesis.
 */
using EbInstanceModel;
using System.IO;

namespace IFC2X3
{
	#region Entity

	public class IfcSoundValue : IfcPropertySetDefinition
	{
		#region Attributes

		[Immediate]
		public IfcTimeSeries SoundLevelTimeSeries;

		[Immediate]
		public IfcFrequencyMeasure Frequency;

		[Immediate]
		public IfcDerivedMeasureValue SoundLevelSingleValue;
		#endregion

		public IfcSoundValue()
		{
		}

		#region Write STEP p21
		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(GetType().Name.ToUpper()); p21File.Write("(");
			if (GlobalId == null) p21File.Write("$");
			else if (GlobalId.IsDerived) p21File.Write("*");
			else GlobalId.WriteToP21(p21File);
			p21File.Write(",");
			if (OwnerHistory == null) p21File.Write("$");
			else if (OwnerHistory.IsDerived) p21File.Write("*");
			else p21File.Write("#" + OwnerHistory.EIN);
			p21File.Write(",");
			if (Name == null) p21File.Write("$");
			else if (Name.IsDerived) p21File.Write("*");
			else Name.WriteToP21(p21File);
			p21File.Write(",");
			if (Description == null) p21File.Write("$");
			else if (Description.IsDerived) p21File.Write("*");
			else Description.WriteToP21(p21File);
			p21File.Write(",");
			if (SoundLevelTimeSeries == null) p21File.Write("$");
			else if (SoundLevelTimeSeries.IsDerived) p21File.Write("*");
			else p21File.Write("#" + SoundLevelTimeSeries.EIN);
			p21File.Write(",");
			if (Frequency == null) p21File.Write("$");
			else if (Frequency.IsDerived) p21File.Write("*");
			else Frequency.WriteToP21(p21File);
			p21File.Write(",");
			// SoundLevelSingleValue is a select wrapper, and its Value decides between $, * and
			// the written content.
			if (SoundLevelSingleValue.Value == null) p21File.Write("$");
			else if (SoundLevelSingleValue.Value.IsDerived) p21File.Write("*");
			else SoundLevelSingleValue.WriteToP21(p21File);
			p21File.Write(")");
		}
		#endregion
	}
	#endregion
}
