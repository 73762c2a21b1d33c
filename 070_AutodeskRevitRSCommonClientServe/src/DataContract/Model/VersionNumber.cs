/*
 * Holds a major and a minor number, with -1 marking a part as unset. The single-number constructor
 * stores its value in Minor and leaves Major unset, and Version reads that value back. Equality
 * needs both parts to match, and ordering compares Major first and then Minor.
 */
using System;
using System.Runtime.Serialization;
using Autodesk.Revit.RS.Common.ClientServer.DataContract;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    /// <summary>
    /// Major.Minor.Patch or Major.Minor.Revision
    /// </summary>
    [DataContract(Name = "VersionNumber", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class VersionNumber : IComparable<VersionNumber>
    {
        public VersionNumber(int version)
            : this(-1, version)
        { }
        public VersionNumber(int major, int minor)
        {
            Major = major;
            Minor = minor;
        }

        public VersionNumber()
            : this(-1, -1)
        {}
        [DataMember(Name = "Major")]
        public int Major
        { get; set; }
        [DataMember(Name = "Minor")]
        public int Minor
        { get; set; }

        /// <summary>
        /// Returns Minor, which pairs with the single-int constructor.
        /// </summary>
        public int Version
        { get { return Minor; } }

        public Boolean isValid()
        {
            // A version is valid when either part is set, so (-1,-1) is the only invalid value.
            return (Major != -1) || (Minor != -1);
        }
		
        public override string ToString()
        {
            return string.Format("Major:{0}, Minor:{1}",Major, Minor);
        }

        public override Boolean Equals(Object obj)
		{
            VersionNumber Z = obj as VersionNumber;
            return (Z == null) ? false : ((Major == Z.Major) && (Minor == Z.Minor));
		}

        public override int GetHashCode()
        {
            // For example, (2,5) hashes to 2*33+5 = 71.
            return Major * 33 + Minor;
        }

        public int CompareTo(VersionNumber other)
        {
            // A null other sorts lower. With equal majors the result is the minor difference:
            // (3,1) against (3,4) gives -3.
            if (other == null)
            {
                return 1;
            }
            else if (Major == other.Major)
            {
                return Minor - other.Minor;
            }

            return Major - other.Major;
        }
    }
}
