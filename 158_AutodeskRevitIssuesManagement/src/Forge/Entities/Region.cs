/*
 * Region code value whose equality ignores case, because the code is upper-cased once at
 * construction.
 */
using System;

namespace Autodesk.Revit.Issues.Management.Forge.Entities
{
    [Serializable]
    public sealed class Region : IEquatable<Region>
    {
        private readonly string _regionCode;

        public Region(string regionCode)
        {
            // For example "emea" and "EMEA" both store "EMEA"; a null code stays null and ToString
            // then returns null.
            _regionCode = regionCode?.ToUpperInvariant();
        }

        public override string ToString()
        {
            return _regionCode;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Region);
        }

        public bool Equals(Region other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            if (GetType() != other.GetType())
                return false;

            // Compares the stored upper-cased codes with ordinal string equality; two regions with
            // null codes count as equal.
            return _regionCode == other._regionCode;
        }

        public override int GetHashCode()
        {
            // A null code hashes to 0, which is consistent with Equals treating two null codes as
            // equal.
            return _regionCode?.GetHashCode() ?? 0;
        }

        public static bool operator ==(Region lhs, Region rhs)
        {
            // Handles a null left side here; Equals handles a null right side by returning false.
            if (lhs is null)
            {
                if (rhs is null)
                    return true;

                return false;
            }

            return lhs.Equals(rhs);
        }

        public static bool operator !=(Region lhs, Region rhs)
        {
            return !(lhs == rhs);
        }
    }
}
