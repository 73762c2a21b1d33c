using System;
using Autodesk.Extensions;

namespace Autodesk.Revit.Issues.Management.Forge
{
    /// <summary>
    /// Utility gateway entity to get the bucket key and object name from an OSS object URN.
    /// </summary>
    public sealed class OssObject
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ossUrn">The URN to extract the bucket key and object name.</param>
        /// <exception cref="System.FormatException">
        /// The OSS Urn should start with 'urn:adsk.objects:os.object:'.
        /// or
        /// The number of parts of the OSS Urn '{ossUrn}' is not correct.
        /// or
        /// One of the parts of the OSS Urn '{ossUrn}' is empty.
        /// </exception>
        public OssObject(string ossUrn)
        {
            Check.IsNotNullOrWhitespace(ossUrn, nameof(ossUrn));

            if (!ossUrn.StartsWith("urn:adsk.objects:os.object:"))
            {
                throw new FormatException("The OSS Urn should start with 'urn:adsk.objects:os.object:'.");
            }

            // Replace removes every occurrence of the prefix, not just the leading one.
            var content = ossUrn.Replace("urn:adsk.objects:os.object:", string.Empty);
            // For example, "urn:adsk.objects:os.object:bucket/file.jpg" gives BucketKey "bucket"
            // and ObjectName "file.jpg". Everything after the first slash is kept, so
            // "bucket/dir/x.jpg" yields ObjectName "dir/x.jpg".
            var parts = content.Split(new[] { '/' }, 2);

            // It should be composite by two parts.
            if (parts.Length < 2)
            {
                throw new FormatException($"The number of parts of the OSS Urn {ossUrn} is not correct.");
            }

            // This rejects URNs such as "…:/x" or "…:bucket/", where the split yields an empty
            // segment.
            if (string.IsNullOrEmpty(parts[0]) || string.IsNullOrEmpty(parts[1]))
            {
                throw new FormatException($"One of the parts of the OSS Urn {ossUrn} is empty.");
            }

            BucketKey = parts[0];
            ObjectName = parts[1];
        }

        ///<summary>
        /// The bucket key of the OSS Bucket
        ///</summary>
        public string BucketKey { get; }

        /// <summary>
        /// The object name of the OSS object.
        /// </summary>
        public string ObjectName { get; }
    }

}
