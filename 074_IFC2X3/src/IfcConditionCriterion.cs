/*
 * Writes a condition criterion as a Part 21 record: the five inherited control attributes, then
 * Criterion and CriterionDateTime. Both new fields are select types. Their null and derived tests
 * look at the wrapped Value, while the output goes through the select's own WriteToP21.
 */
using System;
using System.IO;

using EbInstanceModel;

namespace IFC2X3
{
	public class IfcConditionCriterion : IfcControl
	{
		[Immediate ]		public IfcConditionCriterionSelect Criterion;
		[Immediate ]		public IfcDateTimeSelect CriterionDateTime;


		public IfcConditionCriterion() {}

		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if(GlobalId == null) p21File.Write("$");
			else if(GlobalId.IsDerived) p21File.Write("*");
			else GlobalId.WriteToP21(p21File);
			p21File.Write(",");
			if(OwnerHistory == null) p21File.Write("$");
			else if(OwnerHistory.IsDerived) p21File.Write("*");
			else p21File.Write("#" + OwnerHistory.EIN.ToString());
			p21File.Write(",");
			if(Name == null) p21File.Write("$");
			else if(Name.IsDerived) p21File.Write("*");
			else Name.WriteToP21(p21File);
			p21File.Write(",");
			if(Description == null) p21File.Write("$");
			else if(Description.IsDerived) p21File.Write("*");
			else Description.WriteToP21(p21File);
			p21File.Write(",");
			if(ObjectType == null) p21File.Write("$");
			else if(ObjectType.IsDerived) p21File.Write("*");
			else ObjectType.WriteToP21(p21File);
			p21File.Write(",");
			// A select whose Value is null prints $. The wrapper field itself is dereferenced
			// without a test.
			if(Criterion.Value == null) p21File.Write("$");
			else if(Criterion.Value.IsDerived) p21File.Write("*");
			else Criterion.WriteToP21(p21File);
			p21File.Write(",");
			// CriterionDateTime follows the same rule: $ for an empty select, * if the held value
			// is derived.
			if(CriterionDateTime.Value == null) p21File.Write("$");
			else if(CriterionDateTime.Value.IsDerived) p21File.Write("*");
			else CriterionDateTime.WriteToP21(p21File);
			// The record ends with ) and no semicolon.
			p21File.Write(")");
		}

	}
}
