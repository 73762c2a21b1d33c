/*
 * Each of the two static instances carries a fixed name and writes it, wrapped in dots, to the
 * given writer.
 */
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
	public class IfcRibPlateDirectionEnum : BaseType
	{
		private readonly string ename;

		/// <summary>
		/// The constructor is private, so no values beyond the two fields below can be made.
		/// </summary>
		private IfcRibPlateDirectionEnum(string enumName)
		{
			this.ename = enumName;
		}

		public override void WriteToP21(System.IO.StreamWriter writer)
		{
			writer.Write("." + this.ename + ".");
		}

		public static readonly IfcRibPlateDirectionEnum DIRECTION_X = new IfcRibPlateDirectionEnum("DIRECTION_X");
		public static readonly IfcRibPlateDirectionEnum DIRECTION_Y = new IfcRibPlateDirectionEnum("DIRECTION_Y");
	}

}
