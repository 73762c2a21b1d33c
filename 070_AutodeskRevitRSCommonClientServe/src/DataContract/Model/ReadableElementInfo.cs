namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    using global::System;
    using global::System.IO;
    using global::System.Runtime.Serialization;

    /// <summary>
    /// Links an element to its workset and owning user.
    /// </summary>
    [DataContract(Name = "ReadableElementInfo", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class ReadableElementInfo : ISerializableData, IComparable<ReadableElementInfo>,
        ICloneable
    {
        [DataMember(Name = "ElementId")]
        private ElementId mElementId;

        [DataMember(Name = "WorksetId")]
        private WorksetId mWorksetId;

        [DataMember(Name = "OwnerId")]
        private UserId mOwnerId;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ReadableElementInfo() : this(new ElementId(), new WorksetId(), new UserId())
        {
        }

        /// <summary>
        /// Create a readable element info.
        /// </summary>
        /// <param name="elementId">The element id.</param>
        /// <param name="worksetId">The workset id.</param>
        /// <param name="userId">The user id.</param>
        public ReadableElementInfo(ElementId elementId, WorksetId worksetId, UserId userId)
        {
            mElementId = elementId;
            mWorksetId = worksetId;
            mOwnerId = userId;
        }

        /// <summary>
        /// ElementId property accessor.
        /// </summary>
        public ElementId ElementId
        {
            get { return mElementId; }
            set { mElementId = value; }
        }

        /// <summary>
        /// WorksetId property accessor.
        /// </summary>
        public WorksetId WorksetId
        {
            get { return mWorksetId; }
            set { mWorksetId = value; }
        }

        /// <summary>
        /// User Id property accessor.
        /// </summary>
        public UserId UserId
        {
            get { return mOwnerId; }
            set { mOwnerId = value; }
        }

        public override string ToString()
        {
            return string.Format("ReadableElementInfo ({0}, {1}, {2})", ElementId.ToString(), WorksetId.ToString(), UserId.ToString());
        }

        /// <summary>
        /// Serializes Class using binary stream.
        /// </summary>
        /// <param name="writer">Binary Stream Writer.</param>
        public void serialize(BinaryWriter writer)
        {
            // The field order is element, workset, then owner, and deserialize reads them in that
            // order.
            mElementId.serialize(writer);
            mWorksetId.serialize(writer);
            mOwnerId.serialize(writer);
        }

        /// <summary>
        /// Deserializes Class using binary stream.
        /// </summary>
        /// <param name="reader">Binary Stream Reader.</param>
        public void deserialize(BinaryReader reader)
        {
            mElementId.deserialize(reader);
            mWorksetId.deserialize(reader);
            mOwnerId.deserialize(reader);
        }

        /// <summary>
        /// Implements the CompareTo method of IComparable.
        /// </summary>
        /// <param name="other">ReadableElementInfo to be compared.</param>
        /// <returns>-1, 0, 1 as other is less, equal to, or larger than this.</returns>
        public int CompareTo(ReadableElementInfo other)
        {
            if (other == null)
            {
                return 1;
            }

            var res = ElementId.CompareTo(other.ElementId);
            if (res == 0)
            {
                res = WorksetId.CompareTo(other.WorksetId);
                if (res == 0)
                {
                    res = UserId.CompareTo(other.UserId);
                }
            }

            return res;
        }

        /// <summary>
        /// Overridden virtual function implementation.
        /// </summary>
        /// <param name="obj">object to be compared.</param>
        /// <returns>true if the same, false if not.</returns>
        override public bool Equals(Object obj)
        {
            var other = obj as ReadableElementInfo;

            return other != null && ElementId.Equals(other.ElementId) && WorksetId.Equals(other.WorksetId) && mOwnerId.Equals(other.mOwnerId);
        }

        /// <summary>
        /// Implement hashing.
        /// </summary>
        override public int GetHashCode()
        {
            // The hash uses only the element id, which agrees with Equals because equal infos have
            // equal element ids.
            return ElementId.GetHashCode();
        }

        /// <summary>
        /// Clone method.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public Object Clone()
        {
            // Every id is copied, so changes to the clone do not touch the original.
            return new ReadableElementInfo(new ElementId(ElementId), new WorksetId(WorksetId), new UserId(UserId));
        }
    }
}
