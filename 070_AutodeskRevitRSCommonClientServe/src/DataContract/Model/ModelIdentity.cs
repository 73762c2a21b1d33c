/*
 * Wraps a single GUID that identifies a model, with ready-made identities for new models, for
 * models needing the fixed pre-2013 value, and for the invalid case. Equality, hashing, ordering
 * and the == operator all defer to the wrapped GUIDValue, so two separate instances holding the
 * same GUID behave as the same identity. No member changes the GUID after construction.
 */
using System;
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    /// <summary>
    /// DataContract class for model's unique identity which persists through the entire life of the model.
    /// </summary>
    [DataContract(Name = "ModelIdentity", Namespace = CommonConstants.WcfNamespace)]
    public class ModelIdentity : IComparable<ModelIdentity>
    {
        /// <summary>
        /// Set only by the constructors and by the contract deserializer, since no setter is
        /// exposed.
        /// </summary>
        [DataMember(Name = "IdentityGUID")]
        private GUIDValue mIdentityGUID;

        /// <summary>
        /// A default-built identity is invalid until a GUID is supplied, which keeps isValid false
        /// for unset data.
        /// </summary>
        public ModelIdentity()
        {
            mIdentityGUID = GUIDValue.Invalid;
        }
        public ModelIdentity(GUIDValue identityGUID)
        {
            mIdentityGUID = identityGUID;
        }
        /// <summary>
        /// Takes the other identity's GUIDValue directly; a null argument throws.
        /// </summary>
        public ModelIdentity(ModelIdentity otherIdentity)
        {
            mIdentityGUID = otherIdentity.mIdentityGUID;
        }

        public GUIDValue IdentityGUID 
        {
            get { return mIdentityGUID; }
        }

        public bool isValid()
        {
            return mIdentityGUID.isValid();
        }

        /// <summary>
        /// Builds a fresh instance on every access from one fixed GUID, so compare results with ==
        /// or Equals rather than by reference.
        /// </summary>
        public static ModelIdentity IdentityForModelsPre2013
        {
            get { return new ModelIdentity(new GUIDValue(new Guid("FACE1111-2012-2012-2012-201220122012"))); }
        }

        /// <summary>
        /// Each access creates a new random GUID, so reading this property twice gives two
        /// different identities.
        /// </summary>
        public static ModelIdentity NewModelIdentity
        {
            get { return new ModelIdentity(new GUIDValue(Guid.NewGuid())); }
        }

        /// <summary>
        /// One shared instance is returned by every call to InvalidModelIdentity.
        /// </summary>
        private static ModelIdentity sInvalidModelIdentity = new ModelIdentity(GUIDValue.Invalid);

        /// <summary>
        /// Return default invalid identity.
        /// </summary>
        public static ModelIdentity InvalidModelIdentity
        {
            get { return sInvalidModelIdentity; }
        }

        #region IComparable

        /// <summary>
        /// A null argument sorts before this instance; otherwise the order is that of the
        /// GUIDValue.
        /// </summary>
        public int CompareTo(ModelIdentity otherModelIdentity)
        {
            if (otherModelIdentity == null)
            {
                return 1;
            }
            return mIdentityGUID.CompareTo(otherModelIdentity.mIdentityGUID);
        }
        #endregion

        #region Object Methods

        /// <summary>
        /// Handles the null cases before comparing GUIDs, so two nulls are equal and one null is
        /// unequal without a NullReferenceException.
        /// </summary>
        public static bool operator ==(ModelIdentity modelIdentity1, ModelIdentity modelIdentity2)
        {
            if (ReferenceEquals(modelIdentity1, modelIdentity2))
            {
                return true;
            }
            if (modelIdentity1 is null || modelIdentity2 is null)
            {
                return false;
            }
            return modelIdentity1.mIdentityGUID.Equals(modelIdentity2.mIdentityGUID);
        }

        public static bool operator !=(ModelIdentity modelIdentity1, ModelIdentity modelIdentity2)
        {
            return !(modelIdentity1 == modelIdentity2);
        }

        public override bool Equals(object obj)
        {
            ModelIdentity objAsModelIdentity = obj as ModelIdentity;
            if ((null != objAsModelIdentity) &&
                (mIdentityGUID.Equals(objAsModelIdentity.mIdentityGUID)))
            {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return mIdentityGUID.GetHashCode();
        }
        #endregion

        public override string ToString()
        {
            return string.Format("ModelIdentity({0})", mIdentityGUID.ToString());
        }
    }
}
