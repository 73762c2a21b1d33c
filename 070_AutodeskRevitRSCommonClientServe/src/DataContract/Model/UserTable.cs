/*
 * Maps user ids to names through a list in which each name's index is its UserId. Adding a name
 * that is already present, ignoring case, returns its existing id rather than creating a second
 * entry. The binary form writes each name in id order and ends with an empty name. deserialize
 * rebuilds the list through addName until it reaches that empty name.
 */
using System; 
using System.Runtime.Serialization;
using System.IO;
using System.Collections.Generic;
using Autodesk.Revit.RS.Common.ClientServer.DataContract;


namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
	[DataContract(Name = "UserTable", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
	public class UserTable : ISerializableData
	{
		[DataMember(Name = "IdToNameList")]
		private List<UserName> mIdToNameList;

		public UserTable()
		{
			mIdToNameList = new List<UserName>();
		}

		public UserTable(UserTable other)
		{
			// The new list holds the same UserName objects as the original, not copies of them.
			mIdToNameList = new List<UserName>(other.mIdToNameList);
		}

		/// <summary>
		/// Returns how many names were removed.
		/// </summary>
		public int clear()
		{
			int rt = mIdToNameList.Count;
			mIdToNameList.Clear();
			return rt;
		}

		public int Size
		{
			get
			{
				return mIdToNameList.Count;
			}
		}
		public UserName[] getAllNames()
		{
			return mIdToNameList.ToArray();
		}

		public Boolean has(UserId userId)
		{
			if (!userId.isValid())
			{
				// Unassigned ids throw here, but NoOne passes this check.
				throw new ArithmeticException();
			}
			return (userId.asShort() < mIdToNameList.Count);
		}

		public Boolean has(UserName userName)
		{
			if (userName == null)
			{
				throw new ArgumentNullException("userName");
			}
			if (userName.isNoOne())
			{
				throw new ArgumentException("userName is null or empty");
			}
			// List.Contains uses UserName.Equals, so the match ignores case.
			return mIdToNameList.Contains(userName);
		}

		public Boolean getName(UserId userId, out UserName userName)
		{
			if (!userId.isValid())
			{
				throw new ArgumentException("userId is not valid");
			}
			userName = null;
			// NoOne (-1) lands here too and is not a list index.
			if (userId.asShort() < 0 || userId.asShort() >= mIdToNameList.Count)
			{
				return false;
			}
			// Returns a new UserName built from the entry, so the caller does not receive the
			// object held in the list.
			userName = new UserName(mIdToNameList[userId.asShort()]);
			return true;
		}

		public Boolean getId(UserName userName, out UserId userId)
		{
			if (userName == null)
			{
				throw new ArgumentNullException("userName");
			}
			if (userName.isNoOne())
			{
				throw new ArgumentException("userName is null or empty");
			}
			// IndexOf also uses the case-insensitive Equals, and the index it finds becomes the
			// id.
			int Ndx = mIdToNameList.IndexOf(userName);
			if (Ndx == -1)
			{
				userId = UserId.Unassigned;
				return false;
			}
			userId = new UserId((Int16)Ndx);
			return true;
		}

		public UserId addName(UserName userName)
		{
			if (userName == null)
			{
				throw new ArgumentNullException("userName");
			}
			if (userName.isNoOne())
			{
				throw new ArgumentException("userName is null or empty");
			}
			UserId userId = UserId.Unassigned;
			if (mIdToNameList.Contains(userName))
			{
				getId(userName, out userId);
				return userId;
			}
			// The next id is the current count, so ids run 0, 1, 2 in insertion order; for
			// example, a table holding two names gives the new name id 2.
			int nextId=mIdToNameList.Count;
			mIdToNameList.Add(userName);
			userId = new UserId((Int16)nextId);
			return userId;
		}
		public void serialize(BinaryWriter writer)
		{
			UserName noone = new UserName();
			for (int index = 0; index < mIdToNameList.Count; index++)
			{
				mIdToNameList[index].serialize(writer);
			}
			// The empty name marks the end of the list for deserialize.
			noone.serialize(writer);
		}
		public void deserialize(BinaryReader reader)
		{
			UserName noone = new UserName();
			// Existing names are dropped first, so the table ends up holding only the names read
			// from the stream.
			clear();
			UserName username = null;
			for (;;)
			{
				username = new UserName();
				username.deserialize(reader);
				// The loop stops at the first empty name; if the stream ends before that, ReadByte
				// throws inside UserName.deserialize.
				if (noone.Equals(username))
				{
					break;
				}
				// Because names go through addName, a repeated name in the stream keeps its first
				// id and does not take an index of its own.
				addName(username);
			}
		}
	}
}
