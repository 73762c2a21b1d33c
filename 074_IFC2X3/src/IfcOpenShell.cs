/*
 * Writes an open shell as a Part 21 record whose only field is the inherited CfsFaces list.
 */
using System;
using System.IO;

using EbInstanceModel;

namespace IFC2X3
{
	public class IfcOpenShell : IfcConnectedFaceSet
	{

		public IfcOpenShell() {}

		public override void WriteToP21(StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			CfsFaces.WriteToP21(p21File);
			p21File.Write(")");
		}

	}
}
