/*
 * Holds a reinforcement definition type and a list of section reinforcement properties, and writes
 * them as one STEP Part 21 entity. Each optional scalar attribute becomes $ when null, * when
 * flagged derived, or otherwise its own written value. Positions must follow the declared order
 * because Part 21 attributes are positional.
 */
using EbInstanceModel;
using System.Collections.Generic;
using System.IO;

namespace IFC2X3
{
	#region Entity

	public class IfcReinforcementDefinitionProperties : IfcPropertySetDefinition
	{
		#region Attributes

		[Immediate]
		public IfcLabel DefinitionType;

		[Immediate]
		public List<IfcSectionReinforcementProperties> ReinforcementSectionDefinitions;
		#endregion

		public IfcReinforcementDefinitionProperties()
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
			if (DefinitionType == null) p21File.Write("$");
			else if (DefinitionType.IsDerived) p21File.Write("*");
			else DefinitionType.WriteToP21(p21File);
			p21File.Write(",");
			// The section list is written directly, with no null or derived check here, so its own
			// WriteToP21 decides the output.
			ReinforcementSectionDefinitions.WriteToP21(p21File);
			p21File.Write(")");
		}
		#endregion
	}
	#endregion
}
