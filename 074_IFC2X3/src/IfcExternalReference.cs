namespace IFC2X3
{
    using System;
    using System.IO;
    using EbInstanceModel;

    #pragma warning disable 169

    #pragma warning restore 169
    
    /// <summary>
    /// <para>
    /// 3.3.3.2 IfcExternalReference
    /// </para>
    /// <para>
    /// The IfcExternalReference is an references to a resources external to the IFC data. It provides support for providing document and classification information.
    /// </para>
    /// <para>
    /// HISTORY  New entity in IFC Release 2x.
    /// </para>
    /// </summary>
    public class IfcExternalReference : P21Instance
    {

        /// <returns>
        /// *
        /// </returns>
        public IfcExternalReference()
        {
        }
        
        /// The resource identifier or location of this external resource, if it is a location. This value shall be the URL for Internet access or a valid WINDOWS URL for any local resource on the server or client machine.
        [ImmediateAttribute] 
        public IfcLabel Location;
        
        /// The identifier of the external item used for reference. This identifier is often also part of the full URL specified in Location attribute.
        [ImmediateAttribute] 
        public IfcIdentifier ItemReference;
        
        /// The name under which is this resource is known.
        [ImmediateAttribute] 
        public IfcLabel Name;
        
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
            // Field order is Location, ItemReference, Name; subclasses that add fields keep this
            // prefix.
            if (this.Location == null) p21File.Write("$");
            else if (this.Location.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.Location.WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.ItemReference == null) p21File.Write("$");
            else if (this.ItemReference.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.ItemReference.WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.Name == null) p21File.Write("$");
            else if (this.Name.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.Name.WriteToP21(p21File);
            }
            p21File.Write(")");
        } //public override void WriteToP21(StreamWriter p21File)

    } //public class IfcExternalReference
} //namespace IFC2X3
