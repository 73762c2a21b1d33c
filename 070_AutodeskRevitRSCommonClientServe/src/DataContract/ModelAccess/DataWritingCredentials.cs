using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.ModelAccess
{
    [DataContract(
          Namespace = "http://Autodesk.Revit.RevitServer.DataContract.ModelAccess"
      )
    ]
    public class DataWritingCredentials
    {
        /// <summary>
        /// Gets the path to the model associated with this data access.
        /// </summary>
        [DataMember(
              Name = "Path"
          )
        ]
        public String Path { get; private set; }

        /// <summary>
        /// Gets the access key used to access the model from AWS.
        /// </summary>
        [DataMember(
              Name = "AccessKey"
          )
        ]

        public String AccessKey { get; private set; }


        /// <summary>
        /// Gets the secret access key used to access the model from AWS.
        /// </summary>
        [DataMember(
              Name = "SecretAccessKey"
          )
        ]

        public String SecretAccessKey { get; private set; }


        /// <summary>
        /// Gets the session token for data access to the model from AWS.
        /// </summary>
        [DataMember(
              Name = "SessionToken"
          )
        ]
        public String SessionToken { get; private set; }

        /// <summary>
        /// Gets the expiration time in UTC for the credentials used to access AWS.
        /// </summary>
        [DataMember(
              Name = "Expiration"
          )
        ]
        public DateTime Expiration { get; private set; }


        /// <summary>
        /// <see cref="DataWritingCredentials"/> constructor
        /// </summary>
        public DataWritingCredentials( )
        { }


        /// <summary>
        /// <see cref="DataWritingCredentials"/> constructor
        /// </summary>
        public DataWritingCredentials(
                   String path, 
                   String accessKey, 
                   String secretAccessKey,
                   String sessionToken, 
                   DateTime expiration         
               )
        {
            // Values are stored as given, with no null or expiry checks.
            Path              = path;
            AccessKey         = accessKey;
            SecretAccessKey   = secretAccessKey;
            SessionToken      = sessionToken;
            // The expiry time is kept with whatever Kind the caller supplied.
            Expiration        = expiration;
        }

        public DataWritingCredentials(DataWritingCredentials other)
        {
            // Member-by-member copy; the strings are immutable, so sharing them is harmless.
            Path              = other.Path;
            AccessKey         = other.AccessKey;
            SecretAccessKey   = other.SecretAccessKey;
            SessionToken      = other.SessionToken;
            Expiration        = other.Expiration;
        }

        /// <summary>
        /// Prints only the path and access key, leaving out the secret access key and the session
        /// token.
        /// </summary>
        public override String ToString()
        {
            return "DataWritingCredentials("+Path+", "+AccessKey+")";
        }
    }
}
