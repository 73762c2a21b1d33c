/*
 * Serializes a topological vertex, which declares no attributes, as the upper-cased type name
 * followed by empty parentheses, IFCVERTEX(). Nothing from its representation-item base is
 * written.
 */
namespace IFC2X3
{
    using EbInstanceModel;
    using System.IO;

    //   ENTITY IfcVertex
    public class IfcVertex : IfcTopologicalRepresentationItem //Root <NormalSuperTypes><NormalSuperTypes> <SuperTypes><SuperTypes>
    {

        public IfcVertex ()
        {
        }

        public override void WriteToP21(System.IO.StreamWriter p21File)
        //<---------IfcVertex
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            p21File.Write(")");
        }
    } //   <ENTITY IfcVertex
} //namespace IFC2X3
