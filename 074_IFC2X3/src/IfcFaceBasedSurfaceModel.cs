/*
 * Serializes a model built from connected face sets as a single-attribute STEP record, passing the
 * whole list to the shared list writer.
 */
using System.Collections.Generic;

namespace IFC2X3
{
	public class IfcFaceBasedSurfaceModel : IFC2X3.IfcGeometricRepresentationItem  {

		[EbInstanceModel.ImmediateAttribute]
		public List<IfcConnectedFaceSet> FbsmFaces;

		public IfcFaceBasedSurfaceModel() : base() { }

		public override void WriteToP21(System.IO.StreamWriter p21File)
		{
			p21File.Write(this.GetType().Name.ToUpper());
			p21File.Write("(");
			EbInstanceModel.ListExtensions.WriteToP21( FbsmFaces, p21File);
			p21File.Write(")");
		}
	}
}
