namespace IFC2X3
{
    using System;
    using System.IO;
    using EbInstanceModel;

    #pragma warning disable 169

    #pragma warning restore 169
    
    /// <summary>
    /// <para>
    /// 4.3.17 IfcColourSpecification
    /// </para>
    /// <para>
    /// IfcColour provides an generic way to denote a colour. The definition is made by selecting a colour  which is either as selected item IfcColourRgb. Further variations of colour specifications will be selected for future extensions.
    /// EXAMPLE. Specification of an orange colour by use of RGB colour definition:
    /// #47=IFCSURFACESTYLERENDERING(#51,0.5,#55,#50,#54,#58,$,$) ; 
    /// #50= IFCCOLOURRGB('orange',1.,0.5,0.01);
    /// </para>
    /// <para>
    /// HISTORY:	New entity in IFC2x.
    /// </para>
    /// </summary>
    public class IfcColourSpecification : P21Instance
    {

        /// <returns>
        /// *
        /// </returns>
        public IfcColourSpecification()
        {
        }
        
        /// <summary>
        /// The label by which a colour is denoted.
        /// </summary>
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
            // The base colour record holds only the Name field.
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

    } //public class IfcColourSpecification
} //namespace IFC2X3
