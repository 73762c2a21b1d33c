namespace IFC2X3
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using EbInstanceModel;

    #pragma warning disable 169

    #pragma warning restore 169
    
    /// <summary>
    /// <para>
    /// 4.10.3.2 IfcConnectedFaceSet
    /// </para>
    /// <para>
    /// Generalisation of IfcClosedShell and IfcFaceSurface. IfcConnectedFaceSet allows a list of faces to  defines a set of whose faces are connected at common edges. This is used to define IfcClosedShell and  IfcFaceSurface. Used directly, is is a generic way to bring together faces into one body.
    /// </para>
    /// <para>
    /// HISTORY  New Entity in IFC Release 2.0
    /// </para>
    /// </summary>
    public class IfcConnectedFaceSet : IfcTopologicalRepresentationItem
    {

        /// <returns>
        /// *
        /// </returns>
        public IfcConnectedFaceSet()
        {
        }
        
        [ImmediateAttribute] 
        public List<IfcFace> CfsFaces;
        
        /// <summary>
        /// *
        /// </summary>
        /// <param name="p21File">
        /// *
        /// </param>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            // CfsFaces must be non-null; it is the only field in the record.
            this.CfsFaces.WriteToP21(p21File);
            p21File.Write(")");
        } //public override void WriteToP21(StreamWriter p21File)

    } //public class IfcConnectedFaceSet
} //namespace IFC2X3
