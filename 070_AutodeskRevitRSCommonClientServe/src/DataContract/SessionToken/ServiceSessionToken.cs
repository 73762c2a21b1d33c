using System;
using System.Reflection; 
using System.Runtime.Serialization; 
using Autodesk.Revit.RS.Common.ClientServer.DataContract.Model; 

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.SessionToken
{
    /// <summary>
    /// Declares ServiceModelSessionToken as a known type, so the derived token can be sent where
    /// the base type is declared.
    /// </summary>
    [DataContract(Name = "ServiceSessionToken", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.SessionToken")]
    [KnownType(typeof(ServiceModelSessionToken))]
    public class ServiceSessionToken: IComparable<ServiceSessionToken>
    {
        public ServiceSessionToken()
        {}

        /// <summary>
        /// Session Token is a unique identity associated with the user of the model within a process.
        /// </summary> 
        public ServiceSessionToken(string strUserName, string strSSO_UserName, string strSSO_AccessToken, string machineName, string operationGUID)
        {
            UserName = new UserName(strUserName);
            // Null or whitespace SSO values are stored as empty strings, so later string use does
            // not meet null.
            SSO_UserName = new UserName(String.IsNullOrWhiteSpace(strSSO_UserName) ? String.Empty : strSSO_UserName);
            SSO_AccessToken = String.IsNullOrWhiteSpace(strSSO_AccessToken) ? String.Empty : strSSO_AccessToken;
            ClientMachineName = machineName;
            OperationGUID = operationGUID;

            // The entry assembly can be null, for example when hosted from unmanaged code.
            // ProductInformation then stays empty.
            AssemblyName name = Assembly.GetEntryAssembly()?.GetName();

            if (name != null)
            {
                ProductInformation = String.Format("{0}-{1}",
                    name.Name,
                    name.Version);
            }
        }

        public ServiceSessionToken(string strUserName, string strSSO_UserName, string strSSO_AccessToken, string machineName, string operationGUID, string tenantGUID, string accountGUID, string projectGUID )
            :this(strUserName, strSSO_UserName, strSSO_AccessToken, machineName, operationGUID)
        {
            this.TenantGUID = tenantGUID;
            this.AccountGUID = accountGUID;
            this.ProjectGUID = projectGUID;
        }


        /// <summary>
        /// A unique identity associated with the user of the model within a process.
        /// </summary>
        [DataMember(Name = "UserName")]
        public UserName UserName { get; set; }

        /// <summary>
        /// User name is a unique identity associated with the user of the model within a process.
        /// </summary> 
        [DataMember(Name = "SSO_UserName")]
        public UserName SSO_UserName { get; set; }

        /// <summary>
        /// Access token is to verify the user logged in, provided by token spring service.     
        /// </summary>
        [DataMember(Name = "SSO_AccessToken")]
        public string SSO_AccessToken { get; set; }

        /// <summary>
        /// The name of machine which is requesting the model. Could be used in server auditing.
        /// </summary>
        [DataMember(Name = "ClientMachineName")]
        public string ClientMachineName { get; set; }

        /// <summary>
        /// Each client operation will have an operation GUID.
        /// The server log will track all the operations identified with operation GUid.
        /// </summary>        
        [DataMember(Name = "OperationGUID")]
        public string OperationGUID { get; set; }

        /// <summary>
        /// These are fields rather than properties, so they default to empty even when the shorter
        /// constructor is used.
        /// </summary>
        [DataMember(Name = "TenantGUID")]
        public string TenantGUID = String.Empty;

        [DataMember(Name = "AccountGUID")]
        public string AccountGUID = string.Empty;

        [DataMember(Name = "ProjectGUID")]
        public string ProjectGUID = string.Empty;

        [DataMember(Name = "ProductInformation")]
        public string ProductInformation = string.Empty;
        
      #region IComparable Members

        /// <summary>
        /// Compares by user name only. Tokens with the same user but different SSO or GUID values
        /// compare equal and hash the same.
        /// </summary>
        public int CompareTo(ServiceSessionToken other)
        {
            if (other == null)
                return 1;

          return UserName.CompareTo(other.UserName);
        }

        public override bool Equals(Object obj)
        {
            var other = obj as ServiceSessionToken;
            return (null == other || !UserName.Equals(other.UserName)) ? false : true;
        }

        public override int GetHashCode()
        {
            return UserName.GetHashCode();
        }

        public override string ToString()
        {
            return String.Format("ServiceSessionToken(SSO_UserName: {0}, Operation GUID: {1}, Tenant GUID: {2}, Account GUID: {3}, Project GUID: {4})",
                SSO_UserName,
                OperationGUID,
                this.TenantGUID,
                this.AccountGUID,
                this.ProjectGUID
                );
        }
        #endregion
    }
}
