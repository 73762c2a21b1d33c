/*
 * Holds acoustic properties, namely whether the element attenuates, a sound scale and a list of
 * sound values, and writes them as a STEP Part 21 instance. The inherited GlobalId, OwnerHistory,
 * Name and Description come first, then the three local attributes in declared order, separated by
 * commas.
 */
using EbInstanceModel;
using System.Collections.Generic;
using System.IO;

namespace IFC2X3
{
	#region Entity

	public class IfcSoundProperties : IfcPropertySetDefinition
	{
		#region Attributes

		[Immediate]
		public IfcBoolean IsAttenuating;

		[Immediate]
		public IfcSoundScaleEnum SoundScale;

		[Immediate]
		public List<IfcSoundValue> SoundValues;
		#endregion

		public IfcSoundProperties()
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
			// Each scalar has three outcomes: $ for null, * when IsDerived is set, and otherwise
			// the value's own text. A derived flag therefore hides any stored value.
			if (IsAttenuating == null) p21File.Write("$");
			else if (IsAttenuating.IsDerived) p21File.Write("*");
			else IsAttenuating.WriteToP21(p21File);
			p21File.Write(",");
			if (SoundScale == null) p21File.Write("$");
			else if (SoundScale.IsDerived) p21File.Write("*");
			else SoundScale.WriteToP21(p21File);
			p21File.Write(",");
			// The sound value list is written without a $ or * check.
			SoundValues.WriteToP21(p21File);
			p21File.Write(")");
		}
		#endregion
	}
	#endregion
}
