/*
 * Two shared, read-only instances serve as this type's values, and each one writes its name
 * between dots.
 */
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
	public class IfcReinforcingBarSurfaceEnum : BaseType
	{
		private readonly string ename;

		private IfcReinforcingBarSurfaceEnum(string enumName)
		{
			this.ename = enumName;
		}

		public override void WriteToP21(System.IO.StreamWriter writer)
		{
			// For example, TEXTURED is written as ".TEXTURED.", and nothing else, such as a
			// separator, is added.
			writer.Write("." + this.ename + ".");
		}

		public static readonly IfcReinforcingBarSurfaceEnum PLAIN = new IfcReinforcingBarSurfaceEnum("PLAIN");
		public static readonly IfcReinforcingBarSurfaceEnum TEXTURED = new IfcReinforcingBarSurfaceEnum("TEXTURED");
	}

}
