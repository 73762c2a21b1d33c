using System;
using System.IO;
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
   /// <summary>
   /// This class represents a string based ID for identifying a Project model episode within RevitServer.
   /// </summary>
   /// <remarks>
   /// It is defined in this spot because it is used in many different kinds of messages, so it should be accessible to all files that need it.  It serializes into a string made of a fixed label followed by the GUID.
   /// </remarks>
   [DataContract(
      Name = "EpisodeGuid",
      Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
   public class EpisodeGuid
      : ISerializableData, IComparable<EpisodeGuid>
   {
      /// <summary>
      /// An invalid EpisodeGuid.
      /// </summary>
      public static EpisodeGuid Invalid
      {
         get
         {
            return sInvalid;
         }
      }

      /// <summary>
      /// Returns this class's state as a string.
      /// </summary>
      /// <returns>This class's state as a string.</returns>
      public override string ToString()
      {
         // Gives "EpisodeGuid" followed by GUIDValue.ToString(), which itself starts with "GUID";
         // the string constructor strips only the first label.
         return Label + GUIDValue.ToString();
      }

      /// <summary>
      /// Serialize to a data stream.
      /// Compatible with deserialize()
      /// </summary>
      public virtual void serialize(BinaryWriter writer)
      {
         // Only the 16 GUID bytes are written; the label never appears in the binary form.
         GUIDValue.serialize(writer);
      }

      /// <summary>
      /// Deserialize object from a data stream.
      /// Compatible with serialize().
      /// </summary>
      public virtual void deserialize(BinaryReader reader)
      {
         // A new value is read and then assigned because GUIDValue is a struct property; calling
         // deserialize on the property directly would change a copy.
         GUIDValue value = new GUIDValue();
         value.deserialize(reader);
         GUIDValue = value;
      }

      /// <summary>
      /// Compare to another object of the same class.
      /// </summary>
      /// <param name="other">The other object to compare against.</param>
      /// <returns>Negative if object owning the function is lesser than other object.  
      /// Zero if the two objects are equal.  POsitive if object owning the function is greater than the other object.</returns>
      public virtual int CompareTo(EpisodeGuid other)
      {
         // A null counts as smaller, so non-null values sort after it.
         if (other == null)
         {
            return 1;
         }

         return GUIDValue.CompareTo(other.GUIDValue);
      }

      /// <summary>
      /// Compares this object to a given object and returns true if they are equal.
      /// </summary>
      /// <param name="obj">The other object to compare to.</param>
      /// <returns>True if equal, false if not.</returns>
      public override bool Equals(Object obj)
      {
         EpisodeGuid other = obj as EpisodeGuid;

         if (other != null)
         {
            return GUIDValue.Equals(other.GUIDValue);
         }

         return false;
      }

      /// <summary>
      /// Returns the hash code of the underlying GUID value.
      /// </summary>
      /// <returns></returns>
      public override int GetHashCode()
      {
         return GUIDValue.GetHashCode();
      }

      /// <summary>
      /// Zero-argument constructor.  GUIDValue will not yet be set to anything valid.
      /// </summary>
      public EpisodeGuid()
      {
      }

      /// <summary>
      /// Constructor specifying the GUID.
      /// </summary>
      /// <param name="guid">The GUID associated with this EpisodeGuid.</param>
      public EpisodeGuid(GUIDValue guid)
      {
         GUIDValue = guid;
      }

      /// <summary>
      /// A constructor that reads in a string rather than a GUID value.
      /// </summary>
      /// <param name="episodeGuidString">The string from which to read.  Must start with a valid EpisodeGuid label.</param>
      public EpisodeGuid(string episodeGuidString)
      {
         if (string.IsNullOrWhiteSpace(episodeGuidString))
         {
            // The parameter name passed here differs from the actual parameter name.
            throw new ArgumentNullException("episodeGuid");
         }

         // Strips the "EpisodeGuid" prefix; what remains must be in GUIDValue's string form, which
         // starts with "GUID".
         GUIDValue = new GUIDValue(episodeGuidString.Remove(0, Label.Length));
      }

      /// <summary>
      /// The actual GUID value stored by this object.
      /// </summary>
      [DataMember(Name = "GUIDValue")]
      public GUIDValue GUIDValue { get; private set; }

      /// <summary>
      /// Label for EpisodeGuids, which is used in serializing these Guids.
      /// </summary>
      private static string Label
      {
         get
         {
            return mLabel;
         }
      }

      /// <summary>
      /// Cached invalid EpisodeGuid.
      /// </summary>
      static private EpisodeGuid sInvalid = new EpisodeGuid ( new GUIDValue ( Guid.Empty ) );

      /// <summary>
      /// The GUID label.
      /// </summary>
      private const string mLabel = "EpisodeGuid";
   }
}
