/*
 * A two-value choice is modelled as shared instances, each of which writes its name as a
 * dot-delimited token.
 */
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
	public class IfcProjectedOrTrueLengthEnum : BaseType
	{
		private readonly string ename;

		/// <summary>
		/// Only this class can create instances, so the two static fields below are the only values
		/// it offers.
		/// </summary>
		private IfcProjectedOrTrueLengthEnum(string enumName)
		{
			this.ename = enumName;
		}

		public override void WriteToP21(System.IO.StreamWriter writer)
		{
			writer.Write("." + this.ename + ".");
		}

		public static readonly IfcProjectedOrTrueLengthEnum PROJECTED_LENGTH = new IfcProjectedOrTrueLengthEnum("PROJECTED_LENGTH");
		public static readonly IfcProjectedOrTrueLengthEnum TRUE_LENGTH = new IfcProjectedOrTrueLengthEnum("TRUE_LENGTH");
	}

}
