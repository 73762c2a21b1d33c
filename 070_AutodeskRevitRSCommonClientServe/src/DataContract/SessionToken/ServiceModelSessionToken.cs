/*
 * Extends the per-user session token with the model it refers to, a local copy GUID and a model
 * version URN. Equality, hashing and ordering check these three model fields first and then defer
 * to the base token, which compares only the user name. Those members read the three fields
 * directly, so all three must be non-null before a token is compared or hashed.
 */
using System;
using System.Runtime.Serialization; 
using Autodesk.Revit.RS.Common.ClientServer.DataContract.Model; 

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.SessionToken
{
    [DataContract(Name = "ServiceModelSessionToken", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.SessionToken")]
	public class ServiceModelSessionToken : ServiceSessionToken
	{
        /// <summary>
        /// Leaves the model fields null; the base fields that have initializers start as empty
        /// strings.
        /// </summary>
        public ServiceModelSessionToken()
		{
		}

        /// <summary>
        /// Creates a session token for the user of the given model within a process.
        /// </summary> 
        /// <param name="modelIdentity">The identity of the revit model which the user wants to access.</param>
        public ServiceModelSessionToken(ModelIdentity modelIdentity, string strUserName, string strSSO_UserName, string strSSO_AccessToken, string machineName, string operationGUID)
            : this(modelIdentity, strUserName, strSSO_UserName, strSSO_AccessToken, machineName, operationGUID, String.Empty, String.Empty, String.Empty)
        { }

        /// <summary>
        /// Passes the user and tenant data to the base constructor, then sets the model identity
        /// and starts the local copy GUID and version URN as empty strings, so the comparison
        /// members have values to use.
        /// </summary>
        public ServiceModelSessionToken(ModelIdentity modelIdentity, string strUserName, string strSSO_UserName, string strSSO_AccessToken, string machineName, string operationGUID,string tenantGUID, string accountGUID, string projectGUID)
            : base(strUserName, strSSO_UserName, strSSO_AccessToken, machineName, operationGUID, tenantGUID,accountGUID,projectGUID)
        {
            ModelIdentity = modelIdentity;
            LocalCopyGUID = string.Empty;
            ModelVersionUrn = string.Empty;
        }

        /// <summary>
        /// The identity of the model which associated with this session token. 
        /// </summary>
        [DataMember(Name = "ModelIdentity")]
        public ModelIdentity ModelIdentity { get; set; }

        [DataMember(Name = "LocalCopyGUID")]
        public string LocalCopyGUID { get; set; }

        [DataMember(Name = "ModelVersionUrn")]
        public string ModelVersionUrn { get; set; }

        /// <summary>
        /// Carries no DataMember attribute, so it is not part of the serialized contract.
        /// </summary>
        public ModelLocation ModelLocation { get; set; }

        #region IComparable Members

        /// <summary>
        /// Orders by model identity, then local copy GUID, then version URN. Only when all three
        /// tie does the base user-name ordering decide. The strings are compared with
        /// String.CompareTo, which is culture-sensitive.
        /// </summary>
        public int CompareTo(ServiceModelSessionToken other)
        {
            if (other == null)
                return 1;

            int equality = ModelIdentity.CompareTo(other.ModelIdentity);

            if (equality == 0)
            {
                equality = LocalCopyGUID.CompareTo(other.LocalCopyGUID);

                if (equality == 0)
                {
                    equality = ModelVersionUrn.CompareTo(other.ModelVersionUrn);

                    if (equality == 0)
                        equality = base.CompareTo(other);
                }
            }

            return equality;
        }

        public override bool Equals(Object obj)
        {
            var other = obj as ServiceModelSessionToken;
            return (null == other
                    || !ModelIdentity.Equals(other.ModelIdentity)
                    || !LocalCopyGUID.Equals(other.LocalCopyGUID)
                    || !ModelVersionUrn.Equals(other.ModelVersionUrn)
                    || !base.Equals(other))
                        ? false
                        : true;
        }

        /// <summary>
        /// Weights the parts by 999, 99, 9 and 1 before adding them; any overflow wraps in the
        /// default unchecked context.
        /// </summary>
        public override int GetHashCode()
        {
            return ModelIdentity.GetHashCode() * 999 
                + LocalCopyGUID.GetHashCode() * 99
                + ModelVersionUrn.GetHashCode() * 9
                + base.GetHashCode();
        }

        public override string ToString()
        {
            return String.Format("ServiceModelSessionToken(Model Identity: {0}, Local Copy GUID: {1}, Model Version Urn: {2}, {3})",
                ModelIdentity.ToString(),
                LocalCopyGUID,
                ModelVersionUrn,
                base.ToString()
                );
        }
        #endregion
    }
}
