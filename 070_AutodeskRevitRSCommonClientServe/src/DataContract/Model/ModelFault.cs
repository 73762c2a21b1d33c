using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    /// <summary>
    /// This class represents a specific fault processing error.
    /// </summary>
    [DataContract(
       Name = "PermissionSourceCorruptionFault",
       Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class PermissionSourceCorruptionFault
    {
    }

    /// <summary>
    /// This class represents a specific fault processing error.
    /// </summary>
    [DataContract(
       Name = "PermissionsKeepOwnershipFailedFault",
       Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class PermissionsKeepOwnershipFailedFault
    {
    }

    /// <summary>
    /// Base Model fault exception.
    /// </summary>
    [DataContract(
       Name = "ModelFault",
       Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class ModelFault
    {
    }

    /// <summary>
    /// Occurs when operating on an existing model.
    /// </summary>
    [DataContract(
       Name = "ModelAreadyExistsFault",
       Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class ModelAlreadyExistsFault
    {
    }

    /// <summary>
    /// Occurs when the model is corrupted.
    /// </summary>
    [DataContract(
       Name = "ModelCorruptedFault",
       Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class ModelCorruptedFault
    {
    }

    /// <summary>
    /// Occurs when the model is missing or not found.
    /// </summary>
    [DataContract(
       Name = "ModelMissingFault",
       Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class ModelMissingFault
    {
    }

    /// <summary>
    /// Occurs when a rollback is attempted to a point before serialized elements in the model were sent to the user.
    /// </summary>
    [DataContract(
       Name = "ModelIncompatibleRollbackFault",
       Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class ModelIncompatibleRollbackFault
    {
    }

    /// <summary>
    /// Occurs when a relinquish is attempted in a model that has been opened without the ability to relinquish and save.
    /// </summary>
    [DataContract(
       Name = "ModelIncompatibleRelinquishFault",
       Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class ModelIncompatibleRelinquishFault
    {
    }

    /// <summary>
    /// Occurs when a relinquish including the STC checkbox set to true, but the relinquish is not allowed because
    /// the user does not have permission to save the model to central.
    /// </summary>
    [DataContract(
       Name = "ModelIncompatibleSTCWithoutSaveFault",
       Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class ModelIncompatibleSTCWithoutSaveFault
    {
    }

    /// <summary>
    /// Occurs upon BeginEdit attempt to a model where the server has state that's
    /// more advanced than the client's.
    /// </summary>
    [DataContract(
       Name = "ModelHasNewVersionFault",
       Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class ModelHasNewVersionFault
    {
    }

    /// <summary>
    /// Occurs when an unsupported operation is attempted.
    /// </summary>
    [DataContract(
       Name = "OperationNotSupportedFault",
       Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class OperationNotSupportedFault
    {
    }

    /// <summary>
    /// Occurs when an operation requiring a single-user model is attempted with a model that is not single-user.
    /// </summary>
    [DataContract(
       Name = "NoSingleUserModelSessionFault",
       Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class NoSingleUserModelSessionFault
    {
    }

    /// <summary>
    /// Occurs when a model name breaks the naming conventions.
    /// </summary>
    [DataContract(
       Name = "ModelNameBreaksConventionFault",
       Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class ModelNameBreaksConventionFault
    {
        /// <summary>
        /// The detailed fault message
        /// </summary>
        private string mErrors;

        /// <summary>
        /// Get/Set the detailed fault error message
        /// </summary>
        [DataMember]
        public string Errors
        {
            get
            {
                return mErrors;
            }
            set
            {
                mErrors = value;
            }
        }
    }
}
