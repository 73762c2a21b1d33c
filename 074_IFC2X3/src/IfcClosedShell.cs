namespace IFC2X3
{
    using System;
    using System.IO;
    using EbInstanceModel;

    #pragma warning disable 169

    #pragma warning restore 169
    
    /// <summary>
    /// <para>
    /// 4.10.3.4 IfcClosedShell
    /// </para>
    /// <para>
    /// IfcClosedShell indicates that its list of faces completely bounds a volume.
    /// </para>
    /// <para>
    /// HISTORY  New Entity in IFC Release 2.0
    /// </para>
    /// <para>
    /// ISO-10303 definition of 'closed shell':
    /// 'a closed shell is either a vertex shell or a connected_face_set which bounds a volume  that is to say a connected_face_set which does not bound an oriented manifold solid  which divides R3 into two point sets - the space occupied by the oriented manifold solid and the space not occupied by it.'
    /// </para>
    /// </summary>
    public class IfcClosedShell : IfcConnectedFaceSet
    {

        /// <returns>
        /// *
        /// </returns>
        public IfcClosedShell()
        {
        }
        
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
            // A closed shell writes the same single face list as its parent; only the entity
            // keyword differs.
            this.CfsFaces.WriteToP21(p21File);
            p21File.Write(")");
        } //public override void WriteToP21(StreamWriter p21File)

    } //public class IfcClosedShell
} //namespace IFC2X3
