namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    using global::System;
    using global::System.IO;
    using global::System.Runtime.Serialization;

    /// <summary>
    /// Orders transactions first by permissions identity and then by transaction id.
    /// </summary>
    [DataContract(Name = "PermissionsTransactionId", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class PermissionsTransactionId : IComparable<PermissionsTransactionId>, ISerializableData
    {
        [DataMember(Name = "PermsIdentity")]
        private PermissionsIdentity mPermsIdentity;

        [DataMember(Name = "TransId")]
        private TransactionId mTransId;

        /// <summary>
        /// A default instance holds TransactionId.Invalid until it is deserialized or replaced.
        /// </summary>
        public PermissionsTransactionId()
            : this(new PermissionsIdentity(), TransactionId.Invalid)
        {
        }

        public PermissionsTransactionId(PermissionsIdentity permsIdentity, TransactionId transId)
        {
            mPermsIdentity = permsIdentity;
            mTransId = transId;
        }

        /// <summary>
        /// PermssionsIdentity property getter.
        /// </summary>
        public PermissionsIdentity PermssionsIdentity
        {
            get { return mPermsIdentity; }
        }

        /// <summary>
        /// TransactionId property getter.
        /// </summary>
        public TransactionId TransactionId
        {
            get { return mTransId; }
        }

        /// <summary>
        /// Compare to other PermissionsTransactionId.
        /// </summary>
        /// <param name="otherPermsTransId">The other PermissionsTransactionId to compare with.</param>
        /// <returns>A signed number indicating the relative processing order of this PermissionsTransactionId.
        /// Less than zero The PermissionsIdentity is less than the other.
        /// Zero The PermissionsIdentity is equal to the other.
        /// Greater than zero The PermissionsIdentity is greater than the other. -OR- The other PermissionsIdentity is null.
        /// </returns>
        public int CompareTo(PermissionsTransactionId otherPermsTransId)
        {
            // A null other sorts below this instance.
            if (otherPermsTransId == null)
            {
                return 1;
            }

            int result = mPermsIdentity.CompareTo(otherPermsTransId.mPermsIdentity);
            if (result == 0)
            {
                // The transaction id only breaks ties between equal identities.
                result = mTransId.CompareTo(otherPermsTransId.mTransId);
            }

            return result;
        }

        /// <summary>
        /// Compare with an object.
        /// </summary>
        /// <param name="obj">Object that is compared with</param>
        public override bool Equals(object obj)
        {
            var other = obj as PermissionsTransactionId;
            return other != null && mPermsIdentity.Equals(other.mPermsIdentity)
                                 && mTransId.Equals(other.mTransId);
        }

        /// <summary>
        /// Get a hash code to identify this instance.
        /// </summary>
        public override int GetHashCode()
        {
            // The hash uses only the identity, so two ids that differ only by transaction share a
            // hash bucket; this still agrees with Equals.
            return mPermsIdentity.GetHashCode();
        }

        /// <summary>
        /// Convert to string.
        /// </summary>
        /// <returns>Debug string.</returns>
        public override string ToString()
        {
            return string.Format("PermissionsTransactionId({0}, {1})", mPermsIdentity.ToString(), mTransId.ToString());
        }

        /// <summary>
        /// Serialize this instance.
        /// </summary>
        /// <param name="writer">binary writer for serialization</param>
        virtual public void serialize(BinaryWriter writer)
        {
            // The identity is written before the transaction id, and deserialize reads them in
            // that order.
            mPermsIdentity.serialize(writer);
            mTransId.serialize(writer);
        }

        /// <summary>
        /// Deserialize into this instance.
        /// </summary>
        /// <param name="reader">binary reader to be deserialized from</param>
        virtual public void deserialize(BinaryReader reader)
        {
            mPermsIdentity.deserialize(reader);
            // A new transaction id is created before reading so a shared instance is not changed
            // in place.
            mTransId = new TransactionId(0);
            mTransId.deserialize(reader);
        }
    }
}
