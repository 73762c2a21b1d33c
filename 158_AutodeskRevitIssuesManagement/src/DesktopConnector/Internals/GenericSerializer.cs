using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization.Json;

namespace Autodesk.Revit.Issues.Management.DesktopConnector.Internals
{
    /// <summary>
    /// Turns objects into Base64 text, with an optional Deflate step. Deserialize must be given the
    /// same compress flag that Serialize used, or decoding fails.
    /// </summary>
    internal class GenericSerializer : IGenericSerializer
    {
        /// <summary>
        /// The order is JSON, then UTF-8 bytes, then optional Deflate, then Base64. Base64 keeps
        /// the output safe to store as plain text.
        /// </summary>
        public string Serialize<T>(T input, bool compress)
        {
            string json = input.ToJson();
            byte[] utf8Encoded = Encoding.UTF8.GetBytes(json);

            if (compress)
            {
                // This is raw Deflate without a zlib or gzip header, so readers must use
                // DeflateStream to decode it.
                utf8Encoded = Compress(utf8Encoded, CompressionLevel.Optimal);
            }

            // Base64 grows the data by about a third: 30 bytes become 40 characters.
            string serialized = Convert.ToBase64String(utf8Encoded);
            return serialized;
        }

        /// <summary>
        /// Undoes Serialize in the reverse order. Input that is not valid Base64 throws
        /// FormatException.
        /// </summary>
        public T Deserialize<T>(string input, bool decompress)
        {
            var utf8Encoded = Convert.FromBase64String(input);
            if (decompress)
            {
                utf8Encoded = Decompress(utf8Encoded);
            }

            string json = Encoding.UTF8.GetString(utf8Encoded);
            T returnValue = json.ParseJson<T>();
            return returnValue;
        }

        private static byte[] Compress(byte[] toCompress, CompressionLevel compressionLevel = CompressionLevel.Optimal) // COMPRESSED JSON IS NOT HUMAN-READABLE!
        {
            using (var sourceStream = new MemoryStream(toCompress))
                using (var destinationStream = new MemoryStream())
                {
                    // The Deflate stream must be disposed before ToArray, because disposing
                    // flushes the last compressed block. Reading earlier returns truncated data.
                    using (var outputStream = new DeflateStream(destinationStream, compressionLevel))
                        sourceStream.CopyTo(outputStream);
                    return destinationStream.ToArray();
                }
        }

        private static byte[] Decompress(byte[] toDecompress)
        {
            using (var sourceStream = new MemoryStream(toDecompress))
                using (var destinationStream = new MemoryStream())
                {
                    // The source is wrapped for decompression and copied out in full. Corrupt data
                    // throws an InvalidDataException.
                    using (var outputStream = new DeflateStream(sourceStream, CompressionMode.Decompress))
                        outputStream.CopyTo(destinationStream);
                    return destinationStream.ToArray();
                }
        }
    }

    /// <summary>
    /// JSON helpers based on <see cref="DataContractJsonSerializer"/>
    /// </summary>
    internal static class SerializationExtensions
    {
        /// <summary>
        /// Rejects the default value of T, so a null reference throws. For value types, zero or
        /// default values also throw ArgumentNullException.
        /// </summary>
        public static string ToJson<T>(this T toSerialize)
        {
            // The comparison uses object.Equals, which boxes value types and calls their Equals
            // override.
            if (object.Equals(toSerialize, default(T)))
            {
                throw new ArgumentNullException(nameof(toSerialize));
            }

            using (var stream = new MemoryStream())
            {
                var serializer = new DataContractJsonSerializer(typeof(T));
                serializer.WriteObject(stream, toSerialize);
                byte[] bytes = stream.ToArray();
                return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
            }
        }

        public static T ParseJson<T>(this string json)
        {
            // The type must be DataContract-serializable. Members without DataMember are ignored
            // when a DataContract attribute is present.
            var serializer = new DataContractJsonSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                byte[] bytes = Encoding.UTF8.GetBytes(json);
                stream.Write(bytes, 0, bytes.Length);
                // The stream is rewound so that ReadObject starts at the first byte written.
                stream.Position = 0;
                object result = serializer.ReadObject(stream);
                // A JSON literal null deserializes to null, and this check turns it into an
                // InvalidOperationException.
                if (result == null)
                {
                    throw new InvalidOperationException("Failed to deserialize object");
                }
                return (T)result;
            }
        }
    }

    /// <summary>
    /// An item identifier together with the provider it belongs to.
    /// </summary>
    public class PermanentId
    {
        /// <summary>
        /// Default provider id, used when a caller supplies only the item id.
        /// </summary>
        internal const string DesktopConnectorProviderId = "5654d41f-40ca-4746-820c-fe8e9fa605ca";

        /// <summary>
        /// Parameterless form with empty item and provider ids. It does not use the default
        /// provider id.
        /// </summary>
        public PermanentId()
            : this(string.Empty, string.Empty)
        { }

        public PermanentId(string itemId, string providerId = DesktopConnectorProviderId)
        {
            ItemId = itemId;
            ProviderId = providerId;
        }

        public string ItemId { get; set; }

        public string ProviderId { get; set; }
    }
    
    /// <summary>
    /// Data to support making Forge API for permanent Id
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class FilePermanentId
    {
        /// <summary>
        /// Empty constructor for the .NET serialization scheme
        /// </summary>
        public FilePermanentId()
            : this(string.Empty, string.Empty, string.Empty)
        { }

        /// <summary>
        /// Public constructor, supports identifiers of Version Created files.
        /// </summary>
        /// <param name="accountId">The 7 character <see cref="string"/> hash of the Forge service HUB</param>
        /// <param name="projectId">The 14 character prefixed <see cref="string"/> hash of the Forge service HUB project ID</param>
        /// <param name="fileUrn">The prefixed <see cref="string"/> Forge URN for the file <see cref="string"/> not Version</param>
        /// <param name="createdVersionUrn">An optional <see cref="string"/> suplemental identifier for supporting non-Document API files</param>
        public FilePermanentId(string accountId, string projectId, string fileUrn, string createdVersionUrn = null)
        {
            // The values are stored without validation. A null createdVersionUrn is serialized as
            // JSON null.
            AccountId = accountId;
            ProjectId = projectId;
            FileUrn = fileUrn;
            CreatedVersionUrn = createdVersionUrn;
        }

        /// <summary>
        /// The 7 character <see cref="string"/> hash of the Forge service HUB
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "accountId")]
        public string AccountId { get; set; }

        /// <summary>
        /// The 14 character prefixed <see cref="string"/> hash of the Forge service HUB project ID
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "projectId")]
        public string ProjectId { get; set; }

        /// <summary>
        /// The prefixed <see cref="string"/> Forge URN for the file <see cref="string"/> not Version
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "fileUrn")]
        public string FileUrn { get; set; }

        /// <summary>
        /// An optional <see cref="string"/> suplemental identifier for supporting non-Document API files
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "createdVersionUrn")]
        public string CreatedVersionUrn { get; set; }
    }

    /// <summary>
    /// Transport class for a serialized PermanentId object designated for files.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    internal class PermanentIdWrapper
    {
        /// <summary>
        /// Unique identifier indicating the type of object to deserialize.
        /// </summary>
        internal const string FilePermanentIdType = "urn:pid:file:1";
        /// <summary>
        /// New instances start with the file type, and deserialized ones also keep it because the
        /// setter ignores incoming values.
        /// </summary>
        private string _type = FilePermanentIdType;

        /// <summary>
        /// Empty constructor for the .NET serialization scheme
        /// </summary>
        public PermanentIdWrapper() { }

        /// <summary>
        /// Convert a <see cref="FilePermanentId"/> into a <see cref="PermanentIdWrapper"/>
        /// </summary>
        /// <remarks>
        /// This construtor always sets the type to <see cref="FilePermanentIdType"/>
        /// </remarks>
        /// <param name="pId">The <see cref="FilePermanentId"/> to store in a <see cref="PermanentIdWrapper"/></param>
        public PermanentIdWrapper(FilePermanentId pId)
        {
            // The type is not set here, because the field initializer already holds it.
            PId = pId;
        }

        /// <summary>
        /// A unique identifier (URN) for the type of <see cref="FilePermanentId"/> in the <see cref="PId"/>
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "type")]
        public string Type
        {
            get
            {
                return _type;
            }
            // Every assigned value, including a deserialized "type" field, is replaced with
            // FilePermanentIdType, so this property always reads back that constant.
            set
            {
                _type = FilePermanentIdType;
            }
        }

        /// <summary>
        /// The <see cref="FilePermanentId"/> serialized as or deserialized from a <see cref="PermanentIdWrapper"/>
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "pid")]
        public FilePermanentId PId { get; set; }
    }
}
