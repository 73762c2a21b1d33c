/*
 * Two shared, read-only instances act as the values of this type, and each one writes only its
 * stored name when serialized.
 */
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
	public class IfcProfileTypeEnum : BaseType
	{
		private readonly string ename;

		private IfcProfileTypeEnum(string enumName)
		{
			this.ename = enumName;
		}

		public override void WriteToP21(System.IO.StreamWriter writer)
		{
			// For example, AREA is written as ".AREA.", with no spacing or escaping added.
			writer.Write("." + this.ename + ".");
		}

		public static readonly IfcProfileTypeEnum CURVE = new IfcProfileTypeEnum("CURVE");
		public static readonly IfcProfileTypeEnum AREA = new IfcProfileTypeEnum("AREA");
	}

}
