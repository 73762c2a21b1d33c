namespace IFC2X3
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using EbInstanceModel;
    
    /// <summary>
    /// ENTITY IfcPersonAndOrganization
    /// </summary>
    public class IfcPersonAndOrganization : P21Instance
    {
        
        /// <remarks>
        /// IfcPersonAndOrganization.ThePerson : IfcPerson: A person that acts in the role of this instantiation. If
        /// only a person must be described, but without relation to any organization, then the
        /// pseudo instance #OrgDummy can be used. This allows for the instantiation of the
        /// person and role, which would otherwise be FORBIDDEN, as IfcApproval,
        /// IfcActionRequest, and IfcWorkOrder do require the APPLICABLE validation rule for the
        /// existence of an IfcPersonAndOrganization instance in the attributes Actor,
        /// RequestedBy, and OrderedBy.
        /// </remarks>
        [ImmediateAttribute()]
        public IfcPerson ThePerson;
        
        /// <remarks>
        /// IfcPersonAndOrganization.TheOrganization : IfcOrganization: An organization that acts as the home of the person in the role of
        /// this instantiation. If only a person must be described, but without relation to any
        /// organization, then the pseudo instance #OrgDummy can be used. This allows for the
        /// instantiation of the person and role, which would otherwise be FORBIDDEN, as
        /// IfcApproval, IfcActionRequest, and IfcWorkOrder do require the APPLICABLE
        /// validation rule for the existence of an IfcPersonAndOrganization instance in the
        /// attributes Actor, RequestedBy, and OrderedBy.
        /// </remarks>
        [ImmediateAttribute()]
        public IfcOrganization TheOrganization;
        
        /// <remarks>
        /// IfcPersonAndOrganization.Roles : optional : LIST [1:?] OF IfcActorRole: List of roles that the person holds within the organization.
        /// </remarks>
        [ImmediateAttribute()]
        public List<IfcActorRole> Roles;
        
        public IfcPersonAndOrganization() : 
                base()
        {
        }
        
        /// <summary>
        /// Writes the pairing as one record: a reference to the person, a reference to the
        /// organization, then the Roles list. Both references use EIN, so the person and the
        /// organization must have their numbers before this record is written.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            // ThePerson and TheOrganization are required by the schema, yet a null is still
            // written as "$" instead of raising an error.
            if ((this.ThePerson == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.ThePerson.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    p21File.Write(("#" + this.ThePerson.EIN));
                }
            }
            p21File.Write(",");
            if ((this.TheOrganization == null))
            {
                p21File.Write("$");
            }
            else
            {
                if (this.TheOrganization.IsDerived)
                {
                    p21File.Write("*");
                }
                else
                {
                    p21File.Write(("#" + this.TheOrganization.EIN));
                }
            }
            p21File.Write(",");
            // Roles is written with no null check, so its list writer must handle an unset list.
            this.Roles.WriteToP21(p21File);
            p21File.Write(")");
        }
        
        /// <summary>
        /// Sets only the two required links. Roles stays null until it is assigned.
        /// </summary>
        public IfcPersonAndOrganization(IfcPerson person, IfcOrganization organization) : 
                base()
        {
            this.ThePerson = person;
            this.TheOrganization = organization;
        }
    }
}
