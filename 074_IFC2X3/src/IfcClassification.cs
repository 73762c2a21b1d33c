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
    /// IfcClassification
    /// </para>
    /// <para>
    /// EXAMPLE 1  Here is a simple example. 
    /// Assume three classification systems, including 
    /// [1] Cost code
    /// [2] Maintenance code
    /// [3] Space code
    /// Assume further that the following code is used here
    /// Cost code		= WAL01
    /// Maintenance code	= LK1.2
    /// Space code	= A-EG.00.00.03.006 
    /// Then the fragment of IFC File representing the classifications would be:
    /// </para>
    /// <para>
    /// #4000= IFCCLASSIFICATION('costs', '1', '1999-12-24', 'GAEB') ; 
    /// #4001= IFCCLASSIFICATIONITEM('WAL01','Wall made from bricks') ; 
    /// #4012= IFCCLASSIFICATION('maintenance', '1', '2001-01-01', 'DIN') ; 
    /// #4013= IFCCLASSIFICATIONITEM('LK1.2','Lectern 1.2 sqm',%4011); 
    /// #4022= IFCCLASSIFICATION('space', '1', '1999-11-30', 'Arche-Mnchen 2K') ; 
    /// #4024= IFCCLASSIFICATIONITEM('GRUND02','Tiled Floor',#4021); 
    /// #4025= IFCCLASSIFICATIONITEM('A-EG.00.00.03.006','Classroom A',#4023);
    /// </para>
    /// <para>
    /// EXAMPLE 2  Here is a more complex example for a reinforced concrete wall with 15cm thickness, 3m length and 1m height. Assume the classification "Wall Height = 1m (metre)". Then the fragment of IFC File representing the classifications would be.
    /// 
    /// NOTE  Notice the three different options for recording length, height and width of a wall, for simplicity only length measure is rendered in this example. 
    /// Wall Classification		GAEB DCW-0
    /// ==> LENGTH Classification	GAEB DCLE
    /// ==> HEIGHT Classification	GAEB DCH-0
    /// ==> WIDTH Classification	GAEB DCT-0 
    /// ==> Wall made from reinforced concrete (RC)	GAEB DB-1 
    /// ==> Wall thickness <= 15cm	GAEB DM-2 
    /// ==> Basis: Length 3m	GAEB Place Holder 
    /// 
    /// #4300= IFCCLASSIFICATION('GAEB','D 82','1996','GAEB') ; 
    /// #4311= IFCCLASSIFICATIONITEM('DCW-0','Wall',$) ;  
    /// #4312= IFCCLASSIFICATIONQUANTITIES($,$,'(3M)',(#4303)) ; 
    /// #4313= IFCCLASSIFICATIONITEM('DCLE','Length',%4312) ;  
    /// #4315= IFCCLASSIFICATIONQUANTITIES($,$,'(0M01-0M49|0M51-0M99)',(#4314)) ; 
    /// #4316= IFCCLASSIFICATIONITEM('DCH-0','Height',%4315) ; 
    /// #4318= IFCCLASSIFICATIONQUANTITIES($,$,'(0M01-0M12)',(#4317)) ; 
    /// #4319= IFCCLASSIFICATIONITEM('DCT-0','Width',%4318) ; 
    /// #4321= IFCCLASSIFICATIONITEM('DB-1','Reinforced concrete (RC)',$) ; 
    /// #4323= IFCCLASSIFICATIONQUANTITIES($,$,'<=15CM',(#4322)) ; 
    /// #4324= IFCCLASSIFICATIONITEM('DM-2','Wall thickness <= 15cm',#4323) ; 
    /// #4325= IFCRELASSOCIATESCLASSIFICATION($,$,$,$,(#102,#105),#4320) ; 
    /// #4326= IFCRELASSOCIATESCLASSIFICATION($,$,$,$,(#104),#4324) ; 
    /// #4327= IFCCLASSIFICATIONQUANTITYRELATION(#4313,#4316,$,#4319,$,'(3M)(0M01-0M49|0M51-0M99)(0M01-0M12)') ; 
    /// #4328= IFCRELASSOCIATESCLASSIFICATION($,$,$,$,(#104),#4327) ; 
    /// 
    /// Note the classification quantity relation, which relates the three classification quantities to form the combined classification for length, height, and width of the wall. The wall has the following classification code: (3M)(0M01-0M49|0M51-0M99)(0M01-0M12).
    /// </para>
    /// <para>
    /// EXAMPLE 3  This example shows the further classification of a classification, as is the case based in the Swiss AIT V1.0 via the SN 521 500 classification or a US based three level CSi MasterFormat classification.
    ///  Assume USFormatCode is based on three level classification code: 03 15 12.06, Formwork for Architectural Cast in Place Concrete, Large Wall Openings, then the this classification data should be represented in IFC file as follows:
    ///  #141=IFCCLASSIFICATION('USFormatCode','1999',`CSi 1999 based on Unifier Format 2000',$) ;  
    ///  #143=IFCCLASSIFICATIONITEM('03 00 00',`Concrete',$) ; 
    ///  #145=IFCCLASSIFICATIONITEM('03 10 00',`Concrete Forming and Accessories',#143) ; 
    ///  #147=IFCCLASSIFICATIONITEM('03 15 00',`Concrete Accessories',#145) ; 
    ///  #149=IFCCLASSIFICATIONITEM('03 15 10',`Joints',#147) ; 
    ///  #151=IFCCLASSIFICATIONITEM('03 15 12',`Openings',#149) ; 
    ///  #153=IFCCLASSIFICATIONITEM('03 15 12.06',`Large Openings',#151) ; 
    /// </para>
    /// <para>
    /// HISTORY  New entity in IFC2x. Depracated in IFC2x2.
    /// </para>
    /// </summary>
    public class IfcClassification : P21Instance
    {

        /// <returns>
        /// *
        /// </returns>
        public IfcClassification()
        {
        }
        
        /// <summary>
        /// Contains is an inverse attribute and is never written; only the four immediate
        /// attributes form the record.
        /// </summary>
        [InverseAttribute] 
        public List<IfcClassificationItem> Contains;
        
        [ImmediateAttribute] 
        public IfcLabel Source;
        
        [ImmediateAttribute] 
        public IfcLabel Edition;
        
        [ImmediateAttribute] 
        public IfcCalendarDate EditionDate;
        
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
            // Fields are written in the order Source, Edition, EditionDate, Name, which differs
            // from the order the fields are declared in.
            if (this.Source == null) p21File.Write("$");
            else if (this.Source.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.Source.WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.Edition == null) p21File.Write("$");
            else if (this.Edition.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                this.Edition.WriteToP21(p21File);
            }
            p21File.Write(",");
            if (this.EditionDate == null) p21File.Write("$");
            else if (this.EditionDate.IsDerived)
            {
                p21File.Write("*");
            }
            else
            {
                // EditionDate is an entity, so it is written as a reference and must have an
                // instance number already.
                p21File.Write("#" + this.EditionDate.EIN.ToString());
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

    } //public class IfcClassification
} //namespace IFC2X3
