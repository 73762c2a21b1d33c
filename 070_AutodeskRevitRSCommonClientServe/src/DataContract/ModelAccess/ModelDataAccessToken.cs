using System;
using System.Linq;
using System.Runtime.Serialization;

using Autodesk.Revit.RS.Common.ClientServer.DataContract.Model;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.ModelAccess
{
    /// <summary>
    /// Client receives this object on explicit or implicit communication between the client and the server.
    /// The implicit communication consist of two messages from the underlaying WCF that are called when the
    /// client open a model and close the model respectively. The explicit communication are the Read and
    /// Write methods of the <see cref="ModelDataAccessToken"/>. 
    /// 
    /// The token is valid on the server for a repative long period, rc-online time is defined by the tcp-server
    /// please see documentation for the tcp-server for more information.
    /// </summary>
    [DataContract(
         Namespace = "http://Autodesk.Revit.RevitServer.DataContract.ModelAccess"
     )
    ]
    public class ModelDataAccessToken
        : ISerializableData
        , IComparable<ModelDataAccessToken>
    {
        /// <summary>
        /// Shared sentinel token whose access and creation ids both use the fixed GUID ending in 1.
        /// </summary>
        public static readonly ModelDataAccessToken ModelDataAccessNoUpdateToken =
            new ModelDataAccessToken(
                  new GUIDValue(new Guid("00000000-0000-0000-0000-000000000001"))
                , new EpisodeGuid(new GUIDValue(new Guid("00000000-0000-0000-0000-000000000001")))
            );
        /// <summary>
        /// Gets the guid for the model data access token, the data access token is used to enable the data access.
        /// </summary>
        [DataMember(
              Name = "AccessGuid"
          )
        ]
        public GUIDValue AccessGuid { get; private set; }

        /// <summary>
        /// Gets the creation date, contemporary with the model version at the time of the creation of the data access token.
        /// </summary>
        [DataMember(
              Name = "CreationDate"
         )
        ]
        public EpisodeGuid CreationDate { get; private set; }

        /// <summary>
        /// <see cref="ModelDataAccessToken"/> constructor
        /// </summary>
        public ModelDataAccessToken( )
        { }

        /// <summary>
        /// <see cref="ModelDataAccessToken"/> constructor
        /// </summary>
        public ModelDataAccessToken(GUIDValue guid, EpisodeGuid creationDate)
        {
            // The GUIDValue and EpisodeGuid are stored without copying, so the token shares them
            // with the caller.
            AccessGuid   = guid;
            CreationDate = creationDate;
        }
        /// <summary>
        /// <see cref="ModelDataAccessToken"/> copy constructor
        /// </summary>
        public ModelDataAccessToken(ModelDataAccessToken other)
        {
            // Shallow copy: both tokens share the same GUIDValue and EpisodeGuid.
            AccessGuid   = other.AccessGuid;
            CreationDate = other.CreationDate;
        }

        public override String ToString()
        {
            return "ModelDataAccessToken" + AccessGuid.ToString();
        }

        public virtual void serialize(global::System.IO.BinaryWriter writer)
        {
            // Only the access GUID goes on the wire; CreationDate is left out.
            this.AccessGuid.serialize(writer);
        }

        public virtual void deserialize(global::System.IO.BinaryReader reader)
        {
            // GUIDValue is a struct and the property returns a copy, so the value is read into a
            // local and then assigned.
            GUIDValue accessGuid = new GUIDValue(Guid.Empty);
            accessGuid.deserialize(reader);
            this.AccessGuid = accessGuid;
        }

        public virtual int CompareTo(ModelDataAccessToken other)
        {
            if (other == null)
            {
                return 1;
            }

            // Ordering, equality and hashing use AccessGuid alone, so two tokens with different
            // creation dates still match.
            return this.AccessGuid.CompareTo(other.AccessGuid);
        }

        public override bool Equals(object obj)
        {
            ModelDataAccessToken modelDataAccessToken = obj as ModelDataAccessToken;
            if (modelDataAccessToken == null)
            {
                return false;
            }

            return this.AccessGuid.Equals(modelDataAccessToken.AccessGuid);
        }

        public override int GetHashCode()
        {
	        return this.AccessGuid.GetHashCode();
        }


    }
}
