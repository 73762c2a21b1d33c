/*
 * Wraps a GUID that identifies a model's permissions, with a fixed identity used for Revit 2011
 * models or models saved without one, and a factory for new random identities. Equality, hashing,
 * ordering and the binary form all use only the GUID.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    /// <summary>
    /// DataContract class for permissions' unique identity which persists through the entire life of the model.
    /// </summary>
    [DataContract(Name = "PermissionsIdentity", Namespace = CommonConstants.WcfNamespace)]
    public class PermissionsIdentity : IComparable<PermissionsIdentity>, ISerializableData
    {
        [DataMember(Name = "IdentityGuid")]
        private GUIDValue mIdentityGUID;

        /// <summary>
        /// Starts with an invalid GUID, which deserialize then overwrites in place.
        /// </summary>
        public PermissionsIdentity()
        {
            mIdentityGUID = GUIDValue.Invalid;
        }
        public PermissionsIdentity(GUIDValue identityGUID)
        {
            mIdentityGUID = identityGUID;
        }

        public GUIDValue IdentityGUID
        {
            get { return mIdentityGUID; }
        }

        //static permission identity created for Revit 2011 model or those models not yet saved with permission identity.
        public static PermissionsIdentity PermissionsIdentityFor2011 
        {
            // Builds a new instance on each access from one fixed GUID, so compare results with
            // Equals rather than by reference.
            get { return new PermissionsIdentity(new GUIDValue(new Guid("20112011-2011-2011-2011-201120112011"))); }
        }

        public static PermissionsIdentity NewPermissionsIdentity
        {
            // Each read generates a new random GUID, so two reads give different identities.
            get { return new PermissionsIdentity(new GUIDValue(Guid.NewGuid())); }
        }

        #region IComparable

        /// <summary>
        /// A null argument sorts before this instance; otherwise the GUID order decides.
        /// </summary>
        public int CompareTo(PermissionsIdentity otherPermsId)
        {
            if (otherPermsId == null)
            {
                return 1;
            }
            return mIdentityGUID.CompareTo(otherPermsId.mIdentityGUID);
        }
        #endregion

        #region Object Methods

        public override bool Equals(object obj)
        {
            PermissionsIdentity objAsPermsIdentity = obj as PermissionsIdentity;
            return ((null != objAsPermsIdentity) && (mIdentityGUID.Equals(objAsPermsIdentity.mIdentityGUID)));
        }

        public override int GetHashCode()
        {
            return mIdentityGUID.GetHashCode();
        }
        #endregion

        public override string ToString()
        {
            return string.Format("PermissionsIdentity({0})", mIdentityGUID.ToString());
        }

        #region ISerializableData

        /// <summary>
        /// Writes the GUID alone; deserialize reads it back into the existing field, so both must
        /// keep the same layout.
        /// </summary>
        public virtual void serialize(BinaryWriter writer)
        {
            mIdentityGUID.serialize(writer);
        }

        public virtual void deserialize(BinaryReader reader)
        {
            mIdentityGUID.deserialize(reader);
        }
        #endregion
    }
}
