using System;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    ///<summary>
    /// ENTITY IfcOwnerHistory
    /// <para>The IfcOwnerHistory provides the ownership information for an IfcRoot instance. Primarily it defines the owning user/organization and owning application. One should take care to establish all this prior of creating instances of IfcRoot based objects, as all objects need to point eventually to an owner history.</para>
    /// <para>If knowledge about the owner history has been lost, then the IfcOwnerHistory relating to the application that has caused the changes, needs to be newly established. Typically this can be done by creating a new owner history using the current application and a dummy owning user - like UNKNOWN.</para>
    /// <para>HISTORY New entity in IFC Release 1.0</para>
    /// <para>In addition to the default constructor, a constructor is implemented that requires an IfcPersonAndOrganization instance, as the OwningUser is mandatory.</para>
    ///</summary>
    public class IfcOwnerHistory : P21Instance
    {
        ///<summary>
        /// <para>Information about the owner, i.e. the person and his organization using the instance. The person may change over time, depending on which person is using the application.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPersonAndOrganization  OwningUser;
        ///<summary>
        /// <para>Information about the application that has been used for creation, and for last modification of the entity.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcApplication  OwningApplication;
        ///<summary>
        /// <para>Optional information about the state of the owner history. Typically they serve as access permission for the instance. Whether the instance is editable by the current application, just for reading, or has been completely removed (so maintained for history keeping reasons) can be ascertained from this.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcStateEnum  State;
        ///<summary>
        /// <para>Information about the managing operation that has caused the last changes done to the instance, such as ADDED, DELETED, MODIFIED etc..</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcChangeActionEnum  ChangeAction;
        ///<summary>
        /// <para>Optional date and time at which the last modification has been made.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcTimeStamp  LastModifiedDate;
        ///<summary>
        /// <para>Optional information about the previous owner, i.e. the person and his organization using the instance before some modifications have been done. The person may change over time, depending on who had used the application earlier</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcPersonAndOrganization  LastModifyingUser;
        ///<summary>
        /// <para>Optional information about the previous application that has been used for last modification of the entity.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcApplication  LastModifyingApplication;
        ///<summary>
        /// <para>The date and time at which the creation has been made. The constructor taking the owning user assigns the current timestamp.</para>
        ///</summary>
        [ImmediateAttribute]
        public   IfcTimeStamp  CreationDate;
        
        //constructors
        public IfcOwnerHistory() { }
        /// <summary>
        /// Writes the eight attributes in declaration order, users and applications as "#"
        /// references and the enums and timestamps through their own writers. Keeping this order is
        /// what lets a reader match each value to its attribute.
        /// </summary>
        public override void WriteToP21(System.IO.StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            {
                // A null OwningUser is written as "$" even though the summary calls it mandatory.
                // Only the two-argument constructor rejects null, so an instance made with the
                // default constructor can still get here without one.
                if (this.OwningUser == null)
                {
                    p21File.Write("$");
                }
                else if (this.OwningUser.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    p21File.Write("#" + this.OwningUser.EIN);
                }
            }
            p21File.Write(",");
            {
                if (this.OwningApplication == null)
                {
                    p21File.Write("$");
                }
                else if (this.OwningApplication.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    p21File.Write("#" + this.OwningApplication.EIN);
                }
            }
            p21File.Write(",");
            {
                if (this.State == null)
                {
                    p21File.Write("$");
                }
                else if (this.State.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    // State and ChangeAction are null-checked like the object attributes, so
                    // whatever type the enums are, an unset value comes out as "$" and not as a
                    // default literal.
                    this.State.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            {
                if (this.ChangeAction == null)
                {
                    p21File.Write("$");
                }
                else if (this.ChangeAction.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.ChangeAction.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            {
                if (this.LastModifiedDate == null)
                {
                    p21File.Write("$");
                }
                else if (this.LastModifiedDate.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.LastModifiedDate.WriteToP21(p21File);
                }
            }
            p21File.Write(",");
            {
                if (this.LastModifyingUser == null)
                {
                    p21File.Write("$");
                }
                else if (this.LastModifyingUser.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    p21File.Write("#" + this.LastModifyingUser.EIN);
                }
            }
            p21File.Write(",");
            {
                if (this.LastModifyingApplication == null)
                {
                    p21File.Write("$");
                }
                else if (this.LastModifyingApplication.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    p21File.Write("#" + this.LastModifyingApplication.EIN);
                }
            }
            p21File.Write(",");
            {
                if (this.CreationDate == null)
                {
                    p21File.Write("$");
                }
                else if (this.CreationDate.IsDerived == true)
                {
                    p21File.Write("*");
                }
                else
                {
                    this.CreationDate.WriteToP21(p21File);
                }
            }
            p21File.Write(")");
        }
                    ///<summary>
                    /// Creates an owner history for the given owning user and application, with no change action and the current timestamp as creation date.
                    ///</summary>
                    public IfcOwnerHistory(IfcPersonAndOrganization owningUser, IfcApplication application)
            {
                if (owningUser == null)
                    throw new ArgumentNullException("owningUser");
                OwningUser = owningUser;
                OwningApplication = application;
                // Always starts as NOCHANGE. A caller that records a change has to overwrite
                // ChangeAction after construction.
                ChangeAction = IfcChangeActionEnum.NOCHANGE;
                // The creation date is taken once here, when the object is built, and not when it
                // is written, so an instance written much later keeps its construction time.
                CreationDate = IfcTimeStamp.GetTimeStamp();
            }
    }
}// IFC2X3
