/*
 * Two permission-info variants add a grant episode to the user data kept by PermissionInfo, and
 * the Ext variant also records the user who last modified the element. Each variant chains to the
 * base class for validity, binary serialization, ordering and equality, and places its own fields
 * around the base fields in a fixed stream order. Ordering compares the base fields first and uses
 * the grant episode (and in Ext, the modifier) only to break ties. Hashing uses the base fields
 * alone, so instances that are equal always hash alike.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    /// <summary>
    /// This class holds information about an element for a given permission.
    /// This class does not store PermissionId, only UserId and the GrantDate (EpisodeId).
    /// </summary>
    [DataContract (
       Name = "ElementPermissionInfo",
       Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class ElementPermissionInfo
       : PermissionInfo, IComparable<ElementPermissionInfo>
    {
        /// <summary>
        /// Constructor specifying all fields.
        /// </summary>
        public ElementPermissionInfo( UserId userId, EpisodeId grantDate )
           : base( userId )
        {
           mGrantDate = grantDate;
        }

        public ElementPermissionInfo( ElementPermissionInfo permInfo )
           : base( permInfo )
        {
           mGrantDate = permInfo.mGrantDate;
        }

        /// <summary>
        /// Not valid until all assigned.
        /// </summary>
        public ElementPermissionInfo()
        {
           // Starts at EpisodeId.Invalid (-1), which fails the episode check in isValid until a
           // real episode or the deleted-from-central marker is assigned.
           mGrantDate = EpisodeId.Invalid;
        }

        public override bool isValid()
        {
           // Valid only when the base data is valid and the grant episode is at least
           // EpisodeId.firstId (0) or equals EpisodeId.deletedId.
           return base.isValid() && mGrantDate.isValid();
        }

        public override string ToString()
        {
            return string.Format( "ElementPermissionsInfo({0},{1})", mUserId.ToString(), mGrantDate.ToString() );
        }

        /// <summary>
        /// The episode ID when this permission was accepted.
        /// </summary>
        [DataMember (Name = "GrantDate")]
        private EpisodeId mGrantDate;
        public override EpisodeId GrantDate
        {
           get { return mGrantDate; }
           set { mGrantDate = value; }
        }

        /// <summary>
        /// Serialize to a data stream.
        /// Compatible with deserialize()
        /// </summary>
        public override void serialize( BinaryWriter writer )
        {
           // The grant episode is written before the base fields, and deserialize reads in the
           // same order, so changing one method without the other misaligns the stream.
           mGrantDate.serialize( writer );
           base.serialize( writer );
        }

        /// <summary>
        /// Deserialize object from a data stream.
        /// Compatible with serialize()
        /// </summary>
        public override void deserialize( BinaryReader reader )
        {
           mGrantDate.deserialize( reader );
           base.deserialize( reader );
        }

        public int CompareTo(ElementPermissionInfo other)
        {
            if (other == null)
            {
                return 1;
            }

            // Base fields decide the order and the grant episode only breaks ties. For example,
            // equal base data with grant episodes 7 and 4 gives 7 - 4 = 3, so this instance sorts
            // after the other.
            int result = base.CompareTo(other);
            if (result != 0)
            {
                return result;
            }

            return this.mGrantDate.CompareTo(other.GrantDate);
        }

        public override int CompareTo(PermissionInfo other)
        {
            if (other == null)
            {
                return 1;
            }

            // When the other object is also an ElementPermissionInfo, the typed overload adds the
            // grant-episode tie-break; any other PermissionInfo subclass is ordered by base fields
            // only.
            ElementPermissionInfo priorHolder = other as ElementPermissionInfo;

            if (priorHolder != null)
            {
                return this.CompareTo(priorHolder);
            }

            return base.CompareTo(other);
        }

        public override bool Equals(Object obj)
        {
            // The as-cast yields null for an ElementPermissionInfoExt or any other type, so such
            // objects never equal this class even with matching base data.
            ElementPermissionInfo rhs = obj as ElementPermissionInfo;

            return rhs != null
                && base.Equals(rhs)
                && mGrantDate.Equals(rhs.mGrantDate);
        }

        public override int GetHashCode()
        {
            // Only base fields feed the hash, so instances that differ just in grant episode
            // collide. This stays consistent with Equals, which also requires equal base data.
            return base.GetHashCode();
        }

        public override object Clone()
        {
            return new ElementPermissionInfo( this );
        }
    }

    [DataContract (
       Name = "ElementPermissionInfoExt",
       Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class ElementPermissionInfoExt : PermissionInfo, IComparable<ElementPermissionInfoExt>
    {
        public ElementPermissionInfoExt(EpisodeId grantDate, UserId owner, UserId modifier)
            : base(owner )
        {
            mGrantDate = grantDate;
            mModifier = modifier;
        }

        public ElementPermissionInfoExt( ElementPermissionInfoExt elemPermInfo )
            : base( elemPermInfo )
        {
            mGrantDate = elemPermInfo.mGrantDate;
            mModifier = elemPermInfo.mModifier;
        }

        public ElementPermissionInfoExt()
        {
            // An invalid grant episode and an unassigned modifier mark a default instance as not
            // yet filled in.
            mGrantDate = EpisodeId.Invalid;
            mModifier = UserId.Unassigned;
        }

        /// <summary>
        /// The episode ID when this permission was accepted.
        /// </summary>
        [DataMember(Name = "GrantDate")]
        private EpisodeId mGrantDate;

        /// <summary>
        /// UserId of the last user who modified the granted
        /// element.
        /// </summary>
        [DataMember(Name = "Modifier")]
        private UserId mModifier;

        public override EpisodeId GrantDate
        {
           get
           {
              return mGrantDate;
           }
           set
           {
              mGrantDate = value;
           }
        }

        /// <summary>
        /// UserId of the last user who modified the granted
        /// element.
        /// </summary>
        public UserId Modifier
        {
           get
           {
              return mModifier;
           }
           set
           {
              mModifier = value;
           }
        }

        public override bool isValid()
        {
           // The modifier is not checked here, so an unassigned modifier still passes when the
           // grant episode and base data are valid.
           return mGrantDate.isValid() && base.isValid();
        }

        public override void serialize(BinaryWriter writer)
        {
            // The stream layout is grant episode, base fields, then modifier, and deserialize must
            // follow exactly this order. The trailing modifier makes this layout differ from
            // ElementPermissionInfo.
            mGrantDate.serialize( writer );
            base.serialize( writer );
            mModifier.serialize( writer );
        }

        public override void deserialize(BinaryReader reader)
        {
            mGrantDate.deserialize( reader );
            base.deserialize( reader );
            mModifier.deserialize( reader );
        }

        public override int CompareTo(PermissionInfo other)
        {
            // Contravariance requires us to make this case:
            if (other == null)
            {
                return 1;
            }

            // Same dispatch as in ElementPermissionInfo: another Ext instance gets the full
            // three-level comparison, and everything else falls back to base ordering.
            ElementPermissionInfoExt otherExt = other as ElementPermissionInfoExt;
            if (otherExt != null)
            {
                return CompareTo( otherExt );
            }

            return base.CompareTo(other);
        }

        public int CompareTo(ElementPermissionInfoExt otherElemPermInfo)
        {
            if (otherElemPermInfo == null)
            {
                return 1;
            }

            // The order is base fields, then grant episode, then modifier, each consulted only
            // when all earlier ones are equal.
            int cmp = base.CompareTo( otherElemPermInfo );
            if (cmp == 0)
            {
                cmp = mGrantDate.CompareTo( otherElemPermInfo.mGrantDate );
                if (cmp == 0)
                {
                    cmp = mModifier.CompareTo( otherElemPermInfo.mModifier );
                }
            }
            return cmp;
        }

        public override bool Equals(Object obj)
        {
            ElementPermissionInfoExt rhs = obj as ElementPermissionInfoExt;

            return rhs != null
                && base.Equals(rhs)
                && mGrantDate.Equals( rhs.mGrantDate )
                && mModifier.Equals( rhs.mModifier );
        }

        public override int GetHashCode()
        {
            // Hashes base data only, which is consistent with Equals because equal instances have
            // equal base data.
            return base.GetHashCode();
        }

        public override object Clone()
        {
            return new ElementPermissionInfoExt( this );
        }

        public override string ToString()
        {
           // Owner is the base-class user, supplied as the owner constructor argument.
           return string.Format( "ElementPermissionsInfoExt({0}, {1}, {2})", mGrantDate.ToString(), Owner.ToString(), mModifier.ToString() );
        }
    }
}
