using System;
using System.IO;
using System.Collections.Generic;
using EbInstanceModel;

namespace IFC2X3
{
    ///<summary>
    /// ENTITY IfcPath
    /// <para>The IfcPath is a finite, connected, directed sequence of edges. The underlying graph may contain several edges between the same pair of vertices. An IfcPath shall not contain edges between vertices that are ‘topological’ duplicates of each other. A path is either an open path (no common start and end vertex) or a closed path (the same start and end vertex). A closed path shall have at least length 2.</para>
    /// <para>The path is a topological, i.e. non-geometric, entity, hence there is no mechanism provided for testing whether the path is planar or not. This is due to the fact that edges may be co-linear and hence the path would lie in a plane, but is represented by vertices only.</para>
    ///</summary>
    public class IfcPath : IfcTopologicalRepresentationItem
    {
        ///<summary>
        /// <para>the ordered list of edges. [cond:ConnectedPath, cond: Not open path]</para>
        ///</summary>
        [ImmediateAttribute]
        public   List<IfcOrientedEdge>  EdgeList;
        
        //constructors
        public IfcPath() { }
        /// <summary>
        /// The record holds just the edge list. It is written with no null check, so a null
        /// EdgeList throws after the opening "(" has been written. The list order is the path order
        /// and is kept as it is.
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            this.EdgeList.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}// IFC2X3
