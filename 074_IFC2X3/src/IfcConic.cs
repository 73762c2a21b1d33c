namespace IFC2X3
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using EbInstanceModel;

    #pragma warning disable 169

    #pragma warning restore 169
    
    /// <summary>
    /// <para>
    /// 3.5.2.3 Conic
    /// </para>
    /// <para>
    /// IfcConic defines an abstract curve that is defined by a 2D position coordinate system (i.e. IfcAxis2Placement2D). Its z-axis determines the normal to the plane in which the conic is defined. In addition the 2D position determines the origin and orientation of the conic. The Position.P[1] shall determine the local X direction and Position.P[2] shall determine the local Y direction.
    /// </para>
    /// <para>
    /// HISTORY: New entity in IFC2x2
    /// </para>
    /// </summary>
    public class IfcConic : IfcCurve
    {

        /// The position of the conic. It is defined by a 3D axis placement. (z will be the normal to the plane where the conic is defined.)
        [ImmediateAttribute] 
        public IfcAxis2Placement Position;

        /// <returns>
        /// *
        /// </returns>
        public IfcConic()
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
            // Only the Position field is written, so a plain conic record has a single attribute.
            if (this.Position.Value == null) p21File.Write("$");
            else if (this.Position.Value.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.Position.WriteToP21(p21File);
            }
            p21File.Write(")");
        } //public override void WriteToP21(StreamWriter p21File)

    } //public class IfcConic
} //namespace IFC2X3
