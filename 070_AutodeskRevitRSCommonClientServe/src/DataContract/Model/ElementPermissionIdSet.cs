/*
 * Keeps element permission ids sorted and without duplicates, using ElementPermissionId's
 * ordering. Its binary form is an Int32 count followed by each id in sorted order. The class is
 * also marked as a collection for data-contract and Json.NET serialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.IO;

using Newtonsoft.Json;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    [CollectionDataContract(Name = "ElementPermissionIdSet", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    [JsonArray]
    public class ElementPermissionIdSet : SortedSet<ElementPermissionId>, ISerializableData
    {
        public ElementPermissionIdSet()
        {
        }

        /// <summary>
        /// Duplicates in ids collapse into one entry, because Add on a sorted set ignores an
        /// element that compares equal to one already present.
        /// </summary>
        public ElementPermissionIdSet(IEnumerable<ElementPermissionId> ids)
        {
            foreach (ElementPermissionId id in ids)
            {
                Add(id);
            }
        }

        #region ToString members

        public override string ToString()
        {
            var strBuilder = new global::System.Text.StringBuilder(String.Format("ElementPermissionIdSet (Count={0}) (", Count));
            foreach (ElementPermissionId id in this)
            {
                strBuilder.Append(id.ToString()).Append(", ");
            }
            if (Count > 0)
            {
                // Trims the trailing separator, so two ids print as "(a, b)" rather than "(a, b,
                // )".
                strBuilder.Remove(strBuilder.Length - 2, 2);
            }
            return strBuilder.Append(")").ToString();
        }
        #endregion

        #region Serialization Member
        public void serialize(BinaryWriter writer)
        {
            Int32 numIds = Count;
            writer.Write(numIds);
            foreach (ElementPermissionId id in this)
            {
                id.serialize(writer);
            }
        }

		/// <summary>
		/// Replaces the contents. If reading fails partway, the set is emptied again before the
		/// exception is rethrown, so it never keeps a partial list.
		/// </summary>
		public void deserialize(BinaryReader reader)
		{
            Clear();
            try {
                Int32 numIds = reader.ReadInt32();
                for (int i = 0; i < numIds; i++) {
                    ElementPermissionId id = new ElementPermissionId();
                    id.deserialize(reader);
                    Add(id);
                }
			}
            catch (Exception) {
                Clear();
                throw;
            }
		}
		#endregion
	}    // Class ElementPermissionIdSet
}        // Namespace
