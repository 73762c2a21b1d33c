using System;
using System.IO;
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
   /// <summary>
   /// This class represents a wrapper around .NET Guid that allows us to handle serialization.
   /// </summary>
   [DataContract(
      Name = "GUIDValue",
      Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
   public struct GUIDValue
      : ISerializableData, IComparable<GUIDValue>
   {
      /// <summary>
      /// An invalid GUIDValue.
      /// </summary>
      public static GUIDValue Invalid
      {
         get
         {
            return sInvalid;
         }
      }

      public GUIDValue(Guid GUID)
      {
         mGuid = GUID;
      }

      // Parsing constructor.
      // The string must start with a valid Label (eg: GUID)
      public GUIDValue(string guidString)
      {
         if (string.IsNullOrWhiteSpace(guidString))
         {
            throw new ArgumentNullException("guidString");
         }
         // Strips the 4-character "GUID" label, then parses the rest; Guid.Parse throws
         // FormatException if what remains is malformed.
         mGuid = Guid.Parse( guidString.Remove(0, Label.Length) );
      }

      /// <summary>
      /// Determines whether or not the GUIDValue is valid.
      /// </summary>
      /// <returns>True if the GUIDValue is valid, false otherwise.</returns>
      public bool isValid()
      {
         // Guid.Empty is the only invalid value.
         return GUID != Guid.Empty;
      }

      /// <summary>
      /// Factory method that calls Guid.NewGuid and returns an appropriate class instance.
      /// </summary>
      /// <returns>A GUIDValue with a new GUID.</returns>
      public static GUIDValue NewGUIDValue()
      {
         return new GUIDValue(Guid.NewGuid());
      }

      /// <summary>
      /// Returns this value as a string.
      /// Compatible with the parsing constructor.
      /// </summary>
      /// <returns>This class as a string.</returns>
      public override string ToString()
      {
         return Label + this.mGuid.ToString();
      }

      public Guid GUID
      {
         get
         {
            return mGuid;
         }
      }

      /// <summary>
      /// Serialize to a data stream.
      /// Compatible with deserialize()
      /// </summary>
      public void serialize(BinaryWriter writer)
      {
         byte[] buff = this.mGuid.ToByteArray();

         // Writes exactly 16 bytes with no length prefix, so the reader must know the size in
         // advance.
         writer.Write(buff);
      }

      /// <summary>
      /// Deserialize object from a data stream.
      /// Compatible with serialize().
      /// </summary>
      public void deserialize(BinaryReader reader)
      {
         byte[] guidAsByteArray = reader.ReadBytes(GUIDBufferLength);
         // ReadBytes returns fewer bytes at end of stream rather than throwing, so a short read is
         // turned into EndOfStreamException here.
         if (guidAsByteArray == null || guidAsByteArray.Length < GUIDBufferLength)
         {
            throw new EndOfStreamException();
         }
         this.mGuid = new Guid( guidAsByteArray );
      }

      /// <summary>
      /// Determines whether two objects are identical.
      /// </summary>
      /// <param name="obj">The object to compare this object to.</param>
      /// <returns>True if the objects are identical, false otherwise.</returns>
      public override bool Equals ( Object obj )
      {
         if ( obj is GUIDValue )
         {
            GUIDValue other = (GUIDValue)obj;

            return this.mGuid.Equals ( other.mGuid );
         }
         return false;
      }

      /// <summary>
      /// Returns this object's hash code.
      /// </summary>
      /// <returns>Hash code of this object.</returns>
      public override int GetHashCode()
      {
         return this.mGuid.GetHashCode();
      }

      /// <summary>
      /// Returns relative ordering of this object vs another object of this class.
      /// </summary>
      /// <param name="other">The other object to compare this one to.</param>
      /// <returns>Negative if this object is less than the other object, 0 if they have the same value, positive if this other is greater than the other.</returns>
      public int CompareTo(GUIDValue other)
      {
         // Compares the Guid.ToByteArray bytes one at a time, so the order follows that byte
         // layout rather than the string form.
         byte[] guid1Buff = this.mGuid.ToByteArray();
         byte[] guid2Buff = other.GUID.ToByteArray();

         for (int i = 0; i < GUIDBufferLength; i++)
         {
            if (guid1Buff[i] != guid2Buff[i])
               return guid1Buff[i] - guid2Buff[i];
         }

         return 0;
      }

      // Equality operators.

      public static bool operator==(GUIDValue guidValue1, GUIDValue guidValue2)
      {
         return guidValue1.Equals ( guidValue2 );
      }

      public static bool operator !=(GUIDValue guidValue1, GUIDValue guidValue2)
      {
         return !(guidValue1 == guidValue2);
      }
        
      /// <summary>
      /// Label used in the string form.
      /// </summary>
      private static string Label
      {
         get
         {
            return mLabel;
         }
      }

      /// <summary>
      /// Cached invalid GUIDValue.
      /// </summary>
      static private GUIDValue sInvalid = new GUIDValue ( Guid.Empty );

      /// <summary>
      /// The actual GUID value stored by this class.
      /// </summary>
      [DataMember(Name = "Guid")]
      private Guid mGuid;

      /// <summary>
      /// The size of the buffer to use as interim storage when serializing and deserializing a GUIDValue.
      /// </summary>
      public const int GUIDBufferLength = 16;

      /// <summary>
      /// The string representation.
      /// </summary>
      private const string mLabel = "GUID";
   }
}
