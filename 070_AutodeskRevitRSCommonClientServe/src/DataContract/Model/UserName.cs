/*
 * Stores a user name of at most 255 characters, where null or empty stands for "no one".
 * Comparison, equality and hashing ignore case, so "Ann" and "ANN" count as the same user. The
 * binary form is a one-byte character count followed by the characters. A zero count is the empty
 * name, which UserTable uses as its end marker.
 */
using System; 
using System.Runtime.Serialization;
using System.IO;
using Autodesk.Revit.RS.Common.ClientServer.DataContract;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
	[DataContract(Name = "UserName", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
	public class UserName : ISerializableData,
							IComparable<UserName>,
							ICloneable
	{
		[DataMember(Name = "Name")]
		private string mName;

		public UserName()
		{
			mName = String.Copy(String.Empty);
		}

		public UserName(String name)
		{
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}
			// The limit keeps the length within the single length byte that serialize writes.
			if (name.Length > 255)
			{
				throw new ArgumentException("name length exceeds 255");
			}
			mName = String.Copy(name);
		}

		public UserName(UserName other)
            :this(other.mName)
		{}

        public String asString()
        { return mName; }

        /// <summary>
        /// Converting a null UserName throws NullReferenceException, because asString is called on
        /// it.
        /// </summary>
        public static implicit operator string(UserName userName)
        {
            return userName.asString();
        }

        public override string ToString()
        {
            // This text is for display only; asString still returns the empty string.
            if (string.IsNullOrEmpty(mName))
            {
                return "NoOne";
            }
            return mName;
        }

        /// <summary>
        /// An N byte+N char encoding string can actually take up to 1 + N + 3N bytes depending on the encoding
        /// </summary>
        public int serializationByteCount(global::System.Text.Encoding encoding) 
        {
            return 1 + (string.IsNullOrEmpty(mName)? 0 : mName.Length * encoding.GetByteCount(mName));
        }
		public Boolean isNoOne()
		{
			return String.IsNullOrEmpty(mName);
		}
		public void serialize(BinaryWriter writer)
		{
			// A null or empty name writes a single zero byte, which UserTable reads as the end of
			// its list.
			if (isNoOne())
			{
				writer.Write((Byte)0);
			}
			else
			{
				// The length byte counts characters, not bytes.
				writer.Write((Byte)mName.Length);
				writer.Write(mName.ToCharArray());
			}
		}
		public void deserialize(BinaryReader reader)
		{
			Byte count=reader.ReadByte();
			if (count > 0)
			{
				// Reads two bytes per character and decodes them as UTF-16 little-endian; for
				// example, a count of 3 reads 6 bytes.
				Byte[] bytes = reader.ReadBytes(2*count);
				Char[] chars = global::System.Text.Encoding.Unicode.GetChars(bytes);
				// Fewer bytes than requested means the stream ended early, which is reported as
				// EndOfStreamException.
				if (chars == null || chars.Length!=count)
				{
					throw new EndOfStreamException();
				}
				mName = new String(chars);
			}
			else
			{
				mName = String.Copy(String.Empty);
			}
		}

		public int CompareTo(UserName other)
		{
			if (other == null)
			{
				return 1;
			}
			// Lower-cases both names with the current culture before comparing them; a null other
			// sorts lower.
			return mName.ToLower().CompareTo(other.mName.ToLower());
		}

		public override Boolean Equals(Object obj)
		{
			UserName other = obj as UserName;
			if (other == null)
			{
				return false;
			}
			// The comparison ignores case under the current culture, and GetHashCode also
			// lower-cases, so names that compare equal here hash alike.
			return mName.Equals(other.mName, StringComparison.CurrentCultureIgnoreCase);
		}

        public static bool operator ==(UserName lhs, UserName rhs)
        {
            // Handles null on either side without calling Equals on a null reference; two nulls
            // are equal.
            if (Object.ReferenceEquals(lhs, null))
            {
                return Object.ReferenceEquals(rhs, null);
            }

            return lhs.Equals(rhs);
        }

        public static bool operator !=(UserName lhs, UserName rhs)
        {
            if (Object.ReferenceEquals(lhs, null))
            {
                return !Object.ReferenceEquals(rhs, null);
            }

            return !lhs.Equals(rhs);
        }

		public override int GetHashCode()
		{
			return (mName.ToLower().GetHashCode());
		}
		public Object Clone()
		{
			// The copy constructor keeps the same text, so the clone equals the original.
			return new UserName(this);
		}
	}
}
