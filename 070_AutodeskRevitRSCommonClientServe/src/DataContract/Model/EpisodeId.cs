using System;
using System.IO;
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
   /// <summary>
   ///   \ingroup
   ///   ProjModCore
   /// A unique ID that represents each episode in the Project model history.
   /// </summary>
   [DataContract(
      Name = "EpisodeId",
      Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
   public struct EpisodeId
      : ISerializableData, IComparable<EpisodeId>
   {
      /// <summary>
      /// An episode id that should be used for setting the id to an invalid 
      /// value, as well as comparison to check for an invalid value.
      /// </summary>
      public static EpisodeId Invalid
      {
         get
         {
            return sInvalid;
         }
      }

      /// <summary>
      /// Returns the episode id as an integer.
      /// </summary>
      /// <returns></returns>
      public int asInteger()
      {
         return this.mId;
      }

      /// <summary>
      /// Returns whether or not this episode ID is valid.
      /// </summary>
      public bool isValid()
      {
         // Valid ids are 0 and above, plus the special deleted id -8531; -1 and other negatives
         // are invalid.
         return this.mId >= firstId || this.mId == deletedId;
      }

      /// <summary>
      /// Returns this class as a string.
      /// </summary>
      /// <returns>This class converted to a string.</returns>
      public override string ToString()
      {
         return "EpisodeId" + this.mId.ToString();
      }

      public static EpisodeId DeletedFromCentralEpisodeId
      {
         get
         {
            // Created fresh on each call; being a struct, it compares by value with any other
            // -8531 id.
            return new EpisodeId(deletedId);
         }
      }

      /// <summary>
      /// Serialize to a data stream.
      /// Compatible with deserialize()
      /// </summary>
      public void serialize(BinaryWriter writer)
      {
         // Written as a 4-byte Int32; deserialize reads the same width.
         writer.Write(this.mId);
      }

      /// <summary>
      /// Deserialize object from a data stream.
      /// Compatible with serialize()
      /// </summary>
      public void deserialize(BinaryReader reader)
      {
         this.mId = reader.ReadInt32();
      }

      /// <summary>
      /// Returns relative ordering of this value vs. another value of this class.
      /// </summary>
      /// <param name="other">Another value of this class.</param>
      /// <returns>Less than 0 if this value is less than the other value, 0 if they are equal,
      /// greater than 0 if this value is greater than the other value.</returns>
      public int CompareTo(EpisodeId other)
      {
         // Subtraction can overflow for ids far apart; for example, int.MinValue minus 1 wraps to
         // a positive value and reverses the order.
         return this.mId - other.mId;
      }

      /// <summary>
      /// Determines whether two objects are identical.
      /// </summary>
      /// <param name="obj">The object to compare this object to.</param>
      /// <returns>True if the objects are identical, false otherwise.</returns>
      public override bool Equals(Object obj)
      {
         if (obj is EpisodeId)
         {
            EpisodeId other = (EpisodeId)obj;

            return this.mId.Equals(other.mId);
         }
         return false;
      }

      /// <summary>
      /// Returns this object's hash code.
      /// </summary>
      /// <returns>Hash code of this object.</returns>
      public override int GetHashCode()
      {
         // The hash is the id itself, matching Equals, which compares only the id.
         return this.mId;
      }

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="id">ID of this object.</param>
      public EpisodeId(int id)
      {
         this.mId = id;
      }

      /// <summary>
      /// The number of this episode.
      /// </summary>
      [DataMember(Name = "Id")]
      private int mId;

      /// <summary>
      /// Cached invalid parameter for fast return.
      /// </summary>
      private static EpisodeId sInvalid = new EpisodeId( invalidId );

      /// <summary>
      /// The first valid episode id.
      /// </summary>
      public const int firstId = 0;

      /// <summary>
      /// Invalid episode id.
      /// </summary>
      public const int invalidId = -1;

      /// <summary>
      /// ID for an episode id that has been deleted from the central model by
      /// the user with delete-from-central-model authority.
      /// </summary>
      public const int deletedId = -8531;
   }
}
