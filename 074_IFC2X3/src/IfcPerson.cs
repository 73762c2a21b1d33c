namespace IFC2X3
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using EbInstanceModel;
    
    /// <summary>
    /// ENTITY IfcPerson
    /// </summary>
    public class IfcPerson : P21Instance
    {
        
        /// <remarks>
        /// IfcPerson.Id : optional : IfcIdentifier: The system's or user's specific identification number or code for
        /// a person involved in the AEC project, such as project manager, lead architect,
        /// estimator, etc. Optional, as it is not required that individuals at this level have
        /// an individual identifications.
        /// </remarks>
        [ImmediateAttribute()]
        public IfcIdentifier Id;
        
        /// <remarks>
        /// IfcPerson.FamilyName : optional : IfcLabel: The family name of the person, non-optional, if no given name is provided.
        /// </remarks>
        [ImmediateAttribute()]
        public IfcLabel FamilyName;
        
        /// <remarks>
        /// IfcPerson.GivenName : optional : IfcLabel: The given name of the person, non-optional, if no family name is provided.
        /// </remarks>
        [ImmediateAttribute()]
        public IfcLabel GivenName;
        
        /// <remarks>
        /// IfcPerson.MiddleNames : optional : LIST [1:?] OF IfcLabel: List of middle names for the person.
        /// </remarks>
        [ImmediateAttribute()]
        public List<IfcLabel> MiddleNames;
        
        /// <remarks>
        /// IfcPerson.PrefixTitles : optional : LIST [1:?] OF IfcLabel: List of prefix titles for the person.
        /// </remarks>
        [ImmediateAttribute()]
        public List<IfcLabel> PrefixTitles;
        
        /// <remarks>
        /// IfcPerson.SuffixTitles : optional : LIST [1:?] OF IfcLabel: List of suffix titles for the person.
        /// </remarks>
        [ImmediateAttribute()]
        public List<IfcLabel> SuffixTitles;
        
        /// <remarks>
        /// IfcPerson.Roles : optional : LIST [1:?] OF IfcActorRole: List of roles this person is act upon.
        /// </remarks>
        [ImmediateAttribute()]
        public List<IfcActorRole> Roles;
        
        /// <remarks>
        /// IfcPerson.Addresses : optional : LIST [1:?] OF IfcAddress: List of addresses the person is associated with.
        /// </remarks>
        [ImmediateAttribute()]
        public List<IfcAddress> Addresses;
        
        /// <remarks>
        /// IfcPerson.EngagedIn : OPTIONAL : SET [0:?] OF IfcPersonAndOrganization FOR ThePerson
        /// </remarks>
        [InverseAttribute()]
        public List<IfcPersonAndOrganization> EngagedIn;
        
        public IfcPerson() : 
                base()
        {
        }
        
        /// <summary>
        /// Writes the person as one record in schema order: Id, FamilyName, GivenName, then the
        /// five lists. EngagedIn is an inverse attribute and is never written, because a reader
        /// rebuilds it from the IfcPersonAndOrganization records that point at this person.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            if ((this.Id == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.Id.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.Id.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            // Nothing here checks the schema rule that at least one of FamilyName and GivenName is
            // set, so both may be written as "$".
            if ((this.FamilyName == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.FamilyName.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.FamilyName.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            if ((this.GivenName == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.GivenName.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.GivenName.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            // The list attributes have no null check here. Their writer receives the list as it
            // is, so an unset list must be handled by that writer, or the list must be set to
            // something before writing.
            this.MiddleNames.WriteToP21(p21File);
            p21File.Write(",");
            this.PrefixTitles.WriteToP21(p21File);
            p21File.Write(",");
            this.SuffixTitles.WriteToP21(p21File);
            p21File.Write(",");
            this.Roles.WriteToP21(p21File);
            p21File.Write(",");
            this.Addresses.WriteToP21(p21File);
            p21File.Write(")");
        }
        
        /// <summary>
        /// Assigns a string straight to the IfcIdentifier Id. This relies on a conversion from
        /// string to IfcIdentifier.
        /// </summary>
        public IfcPerson(string identerfier) : 
                base()
        {
            this.Id = identerfier;
        }
    }
}
