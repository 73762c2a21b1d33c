/*
 * Writes a composite profile as a Part 21 record. The inherited ProfileType and ProfileName come
 * first, then its own Profiles list and Label.
 */
using System;
using System.Collections.Generic;
using System.IO;

using EbInstanceModel;

namespace IFC2X3
{
	public class IfcCompositeProfileDef : IfcProfileDef
	{
		[Immediate ]		public List<IfcProfileDef> Profiles;
		[Immediate ]		public IfcLabel Label;


		public IfcCompositeProfileDef() {}

		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			if(ProfileType == null) p21File.Write("$");
			else if(ProfileType.IsDerived) p21File.Write("*");
			else ProfileType.WriteToP21(p21File);
			p21File.Write(",");
			if(ProfileName == null) p21File.Write("$");
			else if(ProfileName.IsDerived) p21File.Write("*");
			else ProfileName.WriteToP21(p21File);
			p21File.Write(",");
			// Unlike the other fields, Profiles gets no null or derived test here. Its own
			// WriteToP21 produces the whole aggregate.
			Profiles.WriteToP21(p21File);
			p21File.Write(",");
			if(Label == null) p21File.Write("$");
			else if(Label.IsDerived) p21File.Write("*");
			else Label.WriteToP21(p21File);
			p21File.Write(")");
		}

	}
}
