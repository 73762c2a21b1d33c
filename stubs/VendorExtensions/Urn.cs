// Stand-in for the vendor's helper library: Urn, a uniform resource name "urn:NID:NSS" (RFC 8141).
using System;
using System.Text.RegularExpressions;

namespace Autodesk.Extensions
{
    public sealed class Urn : IEquatable<Urn>
    {
        private static readonly Regex Pattern = new Regex(@"^urn:(?<nid>[A-Za-z0-9][A-Za-z0-9.-]{0,30}[A-Za-z0-9]):(?<nss>\S+)$", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        private Urn(string namespaceId, string specificString)
        {
            NamespaceId = namespaceId;
            SpecificString = specificString;
        }

        /// <summary>The NID, e.g. "adsk.wipprod" in "urn:adsk.wipprod:fs.file:vf.x".</summary>
        public string NamespaceId { get; }

        public string SpecificString { get; }

        /// <summary>The URN of the text, or none when it is not one.</summary>
        public static Maybe<Urn> TryFromString(string value)
        {
            var match = value == null ? null : Pattern.Match(value.Trim());
            return match == null || !match.Success ? Maybe<Urn>.None : Maybe<Urn>.From(new Urn(match.Groups["nid"].Value, match.Groups["nss"].Value));
        }

        /// <summary>The NID compares without case, the rest exactly.</summary>
        public bool Equals(Urn other) => other != null && string.Equals(NamespaceId, other.NamespaceId, StringComparison.OrdinalIgnoreCase) && SpecificString == other.SpecificString;

        public override bool Equals(object obj) => Equals(obj as Urn);

        public override int GetHashCode() => HashCode.Combine(NamespaceId.ToLowerInvariant(), SpecificString);

        public override string ToString() => "urn:" + NamespaceId + ":" + SpecificString;
    }
}
