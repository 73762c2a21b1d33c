using System.Runtime.Serialization;

using Autodesk.Revit.RS.Common.ClientServer.DataContract;
namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.ModelAccess
{
    /// <summary>
    /// Error indication for the client on there being a error when opening the model
    /// </summary>
    [DataContract(
         Name      = "ModelAccessDeniedFault"
        ,Namespace = "http://Autodesk.Revit.RevitServer.DataContract.ModelAccess"
     )
    ]
    public class ModelAccessDeniedFault
    {
        /// <summary>
        /// Constructor over the error
        /// </summary>
        public ModelAccessDeniedFault( )
        { }
    }
    /// <summary>
    /// Error indication for the client on there being a error when trying to open the model
    /// </summary>
    [DataContract(
         Name      = "ModelAccessContentionFault"
        ,Namespace = "http://Autodesk.Revit.RevitServer.DataContract.ModelAccess"
     )
    ]
    public class ModelAccessContentionFault
    {
        /// <summary>
        /// Constructor over the error
        /// </summary>
        public ModelAccessContentionFault( )
        { }
    }

    /// <summary>
    /// Error indication for the client that is working with an expired <see cref="ModelDataAccessToken"/>. 
    /// </summary>
    [DataContract(
         Name      = "ModelDataAccessTokenExpiredFault"
        ,Namespace = "http://Autodesk.Revit.RevitServer.DataContract.ModelAccess"
     )
    ]
    public class ModelDataAccessTokenExpiredFault
    {
        /// <summary>
        /// Constructor over the error
        /// </summary>
        public ModelDataAccessTokenExpiredFault( )
        { }
    }

    /// <summary>
    /// Error indication for the client that is working with a invalid <see cref="ModelDataAccessToken"/>.
    /// </summary>
    [DataContract(
         Name      = "ModelDataAccessTokenInvalidFault"
        ,Namespace = "http://Autodesk.Revit.RevitServer.DataContract.ModelAccess"
     )
    ]
    public class ModelDataAccessTokenInvalidFault
    {
        /// <summary>
        /// Constructor over the error
        /// </summary>
        public ModelDataAccessTokenInvalidFault( )
        { }
    }
}
