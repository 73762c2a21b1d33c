/*
 * Bundles element permission requests with a map from element permission id to readable element
 * info. It supports merging another pack, clearing, deep cloning and a hand-written binary format.
 * The binary layout is a 32-bit request count and the requests, then a 32-bit entry count and each
 * key followed by its value. deserialize reads the same sequence into freshly emptied collections.
 */
namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    using global::System;
    using global::System.IO;
    using global::System.Runtime.Serialization;

    [DataContract(Name = "RequestsPack", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    [KnownType(typeof(ReadableElementInfo))]
    [KnownType(typeof(ElementPermissionRequest))]
    public class RequestsPack : ICloneable, ISerializableData
    {
        [DataMember(Name = "Requests")]
        private ElementPermissionRequestList mRequests;

        [DataMember(Name = "ReadableElementInfoMap")]
        private ReadableElementInfoMap mReadableElementInfoMap;

        public RequestsPack()
            : base()
        {
            mRequests = new ElementPermissionRequestList();
            mReadableElementInfoMap = new ReadableElementInfoMap();
        }

        public ElementPermissionRequestList Requests
        {
            get { return mRequests; }
            // The setters replace the whole collection, which Clone relies on to install its
            // copies.
            set { mRequests = value; }
        }

        public ReadableElementInfoMap ReadableElementInfoMap
        {
            get { return mReadableElementInfoMap; }
            set { mReadableElementInfoMap = value; }
        }

        /// <summary>
        /// Append a pack to current pack.
        /// </summary>
        /// <param name="requestsPackToAppend">Pack to be appended.</param>
        public void append(RequestsPack requestsPackToAppend)
        {
            foreach (ElementPermissionRequest request in requestsPackToAppend.Requests)
            {
                // Requests that Contains reports as present are skipped, so appending the same
                // pack twice adds nothing the second time. The rest are cloned so the two packs do
                // not share request objects.
                if (Requests.Contains(request))
                    continue;

                Requests.Add(request.Clone() as ElementPermissionRequest);
            }

            foreach (ElementPermissionId id in requestsPackToAppend.ReadableElementInfoMap.Keys)
            {
                // When both packs hold the same id, the entry already here is kept and the
                // appended pack's info for that id is ignored.
                if (this.ReadableElementInfoMap.ContainsKey(id))
                    continue;

                this.ReadableElementInfoMap.Add(id.Clone() as ElementPermissionId,
                    requestsPackToAppend.ReadableElementInfoMap[id].Clone() as ReadableElementInfo);
            }
        }

        /// <summary>
        /// Clear this instance.
        /// </summary>
        public void clear()
        {
            Requests.Clear();
            this.ReadableElementInfoMap.Clear();
        }

        /// <summary>
        /// Clone method.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public Object Clone()
        {
            // Both collections are replaced with the results of their own Clone methods, and the
            // map's Clone copies every key and value.
            return new RequestsPack()
            {
                Requests = this.Requests.Clone() as ElementPermissionRequestList,
                ReadableElementInfoMap = this.ReadableElementInfoMap.Clone() as ReadableElementInfoMap
            };
        }

        /// <summary>
        /// Serialize this instance.
        /// </summary>
        /// <param name="writer">binary writer for serialization</param>
        public void serialize(BinaryWriter writer)
        {
            writer.Write(mRequests.Count);
            foreach (var request in mRequests)
            {
                request.serialize(writer);
            }

            writer.Write(mReadableElementInfoMap.Count);
            foreach (var kv in mReadableElementInfoMap)
            {
                // Each entry is written key first, then value, and deserialize reads them in the
                // same order.
                kv.Key.serialize(writer);
                kv.Value.serialize(writer);
            }
        }

        /// <summary>
        /// Deserialize into this instance.
        /// </summary>
        /// <param name="reader">binary reader to be deserialized from</param>
        public void deserialize(BinaryReader reader)
        {
            // Clearing first drops any earlier contents, so a reused pack holds only what was
            // read.
            mRequests.Clear();
            mReadableElementInfoMap.Clear();

            var requstsCount = reader.ReadInt32();
            for (int i = 0; i < requstsCount; i++)
            {
                var request = new ElementPermissionRequest();
                request.deserialize(reader);

                mRequests.Add(request);
            }

            var readableElementInfoMapCount = reader.ReadInt32();
            for (int i = 0; i < readableElementInfoMapCount; i++)
            {
                var id = new ElementPermissionId();
                var info = new ReadableElementInfo();
                id.deserialize(reader);
                info.deserialize(reader);

                // Dictionary.Add throws on a duplicate key, so a stream holding an equal id twice
                // fails here.
                mReadableElementInfoMap.Add(id, info);
            }
        }
    }
}
