using System.ServiceModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Threading;

using Autodesk.Revit.RS.Common.ClientServer.DataContract.Model;
using Autodesk.Revit.RS.Common.ClientServer.DataContract.Authorization;
using Autodesk.Revit.RS.Common.ClientServer.DataContract.SessionToken;
using Autodesk.Revit.RS.Common.ClientServer.DataContract.TransactionalSafety;
using Autodesk.Revit.RS.Common.ClientServer.DataContract.System;
using Autodesk.Revit.RS.Common.ClientServer.DataContract.ModelAccess;
using Autodesk.Revit.RS.Common.ClientServer.DataContract.Message;


namespace Autodesk.Revit.RS.Common.ClientServer.ServiceContract.Model
{
    /// <summary>
    /// Protected Model Service
    /// </summary>
    [ServiceContract(Namespace = "http://Autodesk.Revit.RevitServer.Services.Protected.Model")]
    public interface IModelService
    {
        /// <summary>
        /// Check whether the Model Service is alive
        /// </summary>
        [OperationContract(Name = "IsServiceAlive")]
        [FaultContract(typeof(ServiceFault))]
        Task<bool> IsServiceAliveAsync();

        /// <summary>
        /// Determine whether a model exists at server
        /// </summary>
        /// <param name="sessionToken">sessionToken</param>
        /// <returns>bool</returns>
        [OperationContract(Name = "Exists")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        Task<bool> ModelExistsAsync(ServiceModelSessionToken sessionToken);

        /// <summary>
        /// Tell if a realized (persisted to disk) model exists at path
        /// </summary>
        /// <param name="sessionToken">authorized session reflecting the user's identity and authorized scope</param>
        /// <param name="strModelPath">normalized request path - not really the unrealized ModelPath -> bug</param>
        /// <returns>bool</returns>
        [OperationContract(Name = "ModelExists")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        Task<bool> ModelExistsAsync(ServiceSessionToken sessionToken, string strModelPath);

        /// <summary>
        /// Identify a model protocol & split model's path within the model's path
        /// </summary>
        /// <param name="sessionToken">LWCSessionToken passed by the client</param>
        /// <param name="modelPath">model's path as passed by the client</param>
        /// <param name="bUsedForAccess">true if this method is calling to identify a model request for Model access</param>
        /// <returns>A model identity object</returns>
        [OperationContract(Name = "IdentifyModel")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelMissingFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        Task<ModelIdentity> IdentifyModelAsync(ServiceSessionToken sessionToken, string modelPath, bool bUsedForAccess);

        /// <summary>
        /// Determine whether a model is locked
        /// </summary>
        /// <param name="sessionToken">sessionToken</param>
        /// <returns>string</returns>
        [OperationContract(Name = "LocateModel")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelMissingFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        Task<string> LocateModelAsync(ServiceModelSessionToken sessionToken);

        /// <summary>
        /// Determines the data format version for the model, this function
        /// will dig deep into the file system and look for information about
        /// the version the model is stored with. Because it reports low-level 
        /// information about the data file format, the caller must have 
        /// authorization to operate on the model itself.
        /// </summary>
        /// <param name="sessionToken">credential and identification of the requesting user</param>
        /// <returns>The data format version of the model</returns>
        [OperationContract(Name = "ModelDataFormatVersion")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelMissingFault))]
        [FaultContract(typeof(ModelCorruptedFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        Task<DataFormatVersion> ModelDataFormatVersionAsync(ServiceModelSessionToken sessionToken);

        /// <summary>
        /// This is a temporary service call simply to allow Assembly/Quality/Test automation
        /// a hook to verify a service is ready.
        /// </summary>
        /// <param name="depthOfCheck"></param>
        /// <returns></returns>
        [OperationContract(Name = "CheckHealth")]
        [FaultContract(typeof(ServiceFault))]
        Task<string> CheckHealthAsync(int depthOfCheck);

        /// <summary>
        /// At N seconds, stats are N seconds after start of operation.
        /// </summary>
        /// <param name="time"></param>
        /// <param name="logString"></param>
        /// <returns></returns>
        [OperationContract(Name = "TimingLog")]
        [FaultContract(typeof(ServiceFault))]
        Task TimingLogAsync(double time, string logString);

        /// <summary>
        /// Create a new model of a given data format (".null" access by building the model)
        /// If the requested model version is not the latest product ReleaseVersion,
        /// the newly created model will be of the requested version instead.
        /// For a single-user-model it returns ClientModelId, for a server-model it returns ServerModelId.
        /// </summary>
        /// <param name="sessionToken">LWCSessionToken of the current user</param>
        /// <param name="strModelPath">user supplied path</param>
        /// <param name="productReleaseVersion">Enum representing the desired version of the product that will
        /// use the newly created model</param>
        /// <param name="dataFormatVersion">The model's data format version - 2016</param>
        /// <param name="permissionsFormatVersion">Permissions sets format version - 2015</param>
        [OperationContract(Name = "CreateModel")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelAlreadyExistsFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        Task<ModelIdentity> CreateModelAsync(ServiceModelSessionToken sessionToken,
            string strModelPath,
            ProductReleaseVersion productReleaseVersion,
            DataFormatVersion dataFormatVersion,
            PermissionsFormatVersion permissionsFormatVersion);

        /// <summary>
        /// Create a new model of a given data format (".null" access by building the model)
        /// If the requested model version is not the latest product ReleaseVersion,
        /// the newly created model will be of the requested version instead.
        /// For a single-user-model it returns ClientModelId, for a server-model it returns ServerModelId.
        /// </summary>
        /// <param name="sessionToken">LWCSessionToken of the current user</param>
        /// <param name="strModelPath">user supplied path</param>
        /// <param name="productReleaseVersion">Enum representing the desired version of the product that will
        /// use the newly created model</param>
        /// <param name="dataFormatVersion">The model's data format version - 2016</param>
        /// <param name="permissionsFormatVersion">Permissions sets format version - 2015</param>
        /// <param name="upgradedFromId">The Id of another model used to create the new Model (via upgrade).</param>
        /// <remarks>
        /// Any code calling this method without the upgradedFromId parameter should not pass in "null/Guid.Empty" as that masquerades
        /// as though the method were called intentionally with null. Instead overloaded methods should simply not call with 
        /// upgradedFromId as is done below. If a caller does not pass in the parameter it will default to null so it is not required
        /// to do so.
        /// </remarks>
        [OperationContract(Name = "CreateModelWithUpgradeSourceId")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelAlreadyExistsFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        [Obsolete("The existing upgrade feature will not use this API")]
        Task<ModelIdentity> CreateModelAsync(ServiceModelSessionToken sessionToken,
            string strModelPath,
            ProductReleaseVersion productReleaseVersion,
            DataFormatVersion dataFormatVersion,
            PermissionsFormatVersion permissionsFormatVersion,
            Guid upgradedFromId);

        /// <summary>
        /// Create a new model of a given data format (".null" access by building the model)
        /// If the requested model version is not the latest product ReleaseVersion,
        /// the newly created model will be of the requested version instead.
        /// This method also allows caller to add properties that can be used at DDS Discover stage.
        /// For a single-user-model it returns ClientModelId, for a server-model it returns ServerModelId.
        /// </summary>
        /// <param name="sessionToken">LWCSessionToken of the current user</param>
        /// <param name="strModelPath">user supplied path</param>
        /// <param name="productReleaseVersion">Enum representing the desired version of the product that will
        /// use the newly created model</param>
        /// <param name="dataFormatVersion">The model's data format version - 2016</param>
        /// <param name="permissionsFormatVersion">Permissions sets format version - 2015</param>
        /// <param name="properties">properties for this model</param>
        [OperationContract(Name = "CreateModelWithProperties")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelAlreadyExistsFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        [FaultContract(typeof(ProjectNotSupportedFault))]
        Task<ModelIdentity> CreateModelAsync(ServiceModelSessionToken sessionToken,
            string strModelPath,
            ProductReleaseVersion productReleaseVersion,
            DataFormatVersion dataFormatVersion,
            PermissionsFormatVersion permissionsFormatVersion,
            ModelProperties properties);

        /// <summary>
        /// Given the client has read/write permission to the model this call
        /// builds and returns. The caller will transact changes to the model
        /// if it calls BeginSave.
        /// </summary>
        /// <param name="message"> BeginSaveRequestMessage</param>
        /// <returns>BeginSaveResponseMessage</returns>
        [OperationContract(Name = "BeginSave")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelAccessContentionFault))]
        [FaultContract(typeof(ModelAccessDeniedFault))]
        [FaultContract(typeof(ModelAlreadyExistsFault))]
        [FaultContract(typeof(ModelCorruptedFault))]
        [FaultContract(typeof(ModelHasNewVersionFault))]
        [FaultContract(typeof(ModelIncompatibleRollbackFault))]
        [FaultContract(typeof(ModelIncompatibleRelinquishFault))]
        [FaultContract(typeof(ModelIncompatibleSTCWithoutSaveFault))]
        [FaultContract(typeof(ModelMissingFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        Task<BeginSaveResponseMessage> BeginSaveAsync(SaveRequestMessage message);

        /// <summary>
        /// Given the client has read/write permission to the model this call
        /// builds and returns. If the return value AddOrRemove equals 1
        /// then the caller added content to the model. If the value equals
        /// 2 then objects were removed from the model.
        /// </summary>
        /// <param name="message">CommitSaveRequestMessage</param>
        /// <returns>CommitSaveResponseMessage</returns>
        [OperationContract(Name = "CommitSave")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelAccessContentionFault))]
        [FaultContract(typeof(ModelAccessDeniedFault))]
        [FaultContract(typeof(ModelAlreadyExistsFault))]
        [FaultContract(typeof(ModelNameBreaksConventionFault))]
        [FaultContract(typeof(ModelCorruptedFault))]
        [FaultContract(typeof(ModelDataAccessTokenExpiredFault))]
        [FaultContract(typeof(ModelDataAccessTokenInvalidFault))]
        [FaultContract(typeof(ModelHasNewVersionFault))]
        [FaultContract(typeof(ModelMissingFault))]
        [FaultContract(typeof(PermissionSourceCorruptionFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        Task<CommitSaveResponseMessage> CommitSaveAsync(CommitSaveRequestMessage message);

        /// <summary>
        /// Begin the transactional API for read a particular version of the model
        /// pass in 0,0 for the Verion number to get the latest version
        /// </summary>
        /// <param name="serviceModelSessionToken">LWCSessionToken of the current user</param>
        /// <param name="requestedVersionFrom">The version number to get data from. (Inclusive)</param>
        /// <param name="requestedVersionTo">The version number to get data to. (Inclusive)</param>
        /// <param name="dataAccessToken">A token that is prepared by server to be passed at Model Data Service to verify client's identity 
        /// when the Model Data Service grants access.</param>
        /// <param name="bPossibleConflictsExist">True if possible conflicts detected. False otherwise</param>
        /// <param name="readOption">Tells server whether the loading of models are done using memory mapped files or 
        /// by entirely loading into a mamanged data structure</param>
        /// <returns>A bundle of complete handles to the state of the Model after executing all transactions 
        /// between fromVersion and toVersion (inclusive). The client must have permission to access the requested
        /// model or authenticate itself for the model.</returns>        
        [OperationContract(Name = "BeginReadData")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelAccessDeniedFault))]
        [FaultContract(typeof(ModelCorruptedFault))]
        [FaultContract(typeof(ModelIncompatibleRollbackFault))]
        [FaultContract(typeof(ModelIncompatibleRelinquishFault))]
        [FaultContract(typeof(ModelIncompatibleSTCWithoutSaveFault))]
        [FaultContract(typeof(ModelMissingFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        ModelDataResourceMap BeginReadData(
            ServiceModelSessionToken serviceModelSessionToken,
            ModelVersion requestedVersionFrom,
            ModelVersion requestedVersionTo,
            out ModelDataAccessToken dataAccessToken,
            out bool bPossibleConflictsExist,
            ReadDataOption readOption);

        /// <summary>
        /// Supports boolean flag to indicate whether uncompleted commands are to be included in the read for
        /// this checkout (see restricted query-level isolation (a lesser form of "snapshot isolation"); there
        /// is no effort to create a persistent snapshot data copy.)
        ///
        /// Begin the transactional API for read a particular version of the model
        /// pass in 0,0 for the Version number to get the latest version.
        /// </summary>
        /// <param name="beginReadDataRequest"></param>
        /// <returns>A bundle of complete handles to the state of the Model after executing all transactions 
        /// between fromVersion and toVersion (inclusive). The client must have permission to access the requested
        /// model or authenticate itself for the model.</returns>        
        [OperationContract(Name = "BeginReadDataV2")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelAccessDeniedFault))]
        [FaultContract(typeof(ModelCorruptedFault))]
        [FaultContract(typeof(ModelIncompatibleRollbackFault))]
        [FaultContract(typeof(ModelIncompatibleRelinquishFault))]
        [FaultContract(typeof(ModelIncompatibleSTCWithoutSaveFault))]
        [FaultContract(typeof(ModelMissingFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        Task<Autodesk.C4R.Model.Common.ClientServer.DataContract.Message.BeginReadDataResponseMessage> BeginReadDataAsync(
            Autodesk.C4R.Model.Common.ClientServer.DataContract.Message.BeginReadDataRequestMessage beginReadDataRequest);


        /// <summary>
        /// Called to begin a restricted query originating from DataStorage::GetElementHistory.
        /// Returns the same handles as a the normal ReadData, only difference being that
        /// the version returned will be the specific one requested, regardless ot it being
        /// committed or uncommitted.
        /// 
        /// In case of Object Model access for History Tree (Commit history), the operation isn't restricted.
        /// </summary>
        /// <param name="beginReadDataAtVersionRequestMessage"></param>
        /// <returns>A bundle of complete handles to the state of the Model after executing all transactions 
        /// between fromVersion and toVersion (inclusive). The client must have permission to access the requested
        /// model or authenticate itself for the model.</returns>
        [OperationContract(Name = "BeginReadDataAtVersion")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelAccessDeniedFault))]
        [FaultContract(typeof(ModelCorruptedFault))]
        [FaultContract(typeof(ModelIncompatibleRollbackFault))]
        [FaultContract(typeof(ModelIncompatibleRelinquishFault))]
        [FaultContract(typeof(ModelIncompatibleSTCWithoutSaveFault))]
        [FaultContract(typeof(ModelMissingFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        Task<Autodesk.C4R.Model.Common.ClientServer.DataContract.Message.BeginReadDataResponseMessage> BeginReadDataAtVersionAsync(
            Autodesk.C4R.Model.Common.ClientServer.DataContract.Message.BeginReadDataAtVersionRequestMessage beginReadDataAtVersionRequestMessage);

        /// <summary>
        /// Get a map to model data resources (e.g. History files,  OM, PermissionsSet, ChangeLogEntities and etc.)
        /// </summary>
        /// <param name="serviceModelSessionToken">An object contains both data encrytion header and revit session dentity</param>
        /// <param name="dataAccessToken">A token prepared from Model Service to verify client's identity. Every client has
        /// a different token even at the same Model Version State</param>
        /// <param name="resoureInfo">Model Resource info (It can be a ``ModelDataResourceId``, ``ResourceName`` or ``raw path``)</param>
        /// <returns>A URI that Model Data Service will provide once access requirement is satisfied
        /// based on client's identity behind the dataAccessToken</returns>
        [OperationContract(Name = "GetDataURI")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelDataAccessTokenExpiredFault))]
        [FaultContract(typeof(ModelDataAccessTokenInvalidFault))]
        [FaultContract(typeof(ModelMissingFault))]
        [FaultContract(typeof(ModelIncompatibleRollbackFault))]
        [FaultContract(typeof(ModelIncompatibleRelinquishFault))]
        [FaultContract(typeof(ModelIncompatibleSTCWithoutSaveFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        Task<Uri> GetDataURIAsync(ServiceModelSessionToken serviceModelSessionToken,
            ModelDataAccessToken dataAccessToken,
            ModelDataResourceInfo resoureInfo);

        /// <summary>
        /// Get a list of URLs to a resource list
        /// This is an optimized API to BeginReadData
        /// </summary>
        /// <param name="serviceModelSessionToken">An object contains both data encrytion header and revit session dentity</param>
        /// <param name="dataAccessToken">A token prepared from Model Service to verify client's identity. Every client has
        /// a different token even at the same Model Version State</param>
        /// <param name="resoureInfo">Model Resource info (It can be a ``ModelDataResourceId``, ``ResourceName`` or ``raw path``)</param>
        /// <returns>A list of access URIs to a list of available (according to client's credential) resources</returns>
        [OperationContract(Name = "GetDataURIsList")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelDataAccessTokenExpiredFault))]
        [FaultContract(typeof(ModelDataAccessTokenInvalidFault))]
        [FaultContract(typeof(ModelMissingFault))]
        [FaultContract(typeof(ModelIncompatibleRollbackFault))]
        [FaultContract(typeof(ModelIncompatibleRelinquishFault))]
        [FaultContract(typeof(ModelIncompatibleSTCWithoutSaveFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        Task<IDictionary<string, Uri>> GetDataURIsListAsync(ServiceModelSessionToken serviceModelSessionToken,
            ModelDataAccessToken dataAccessToken,
            IEnumerable<ModelDataResourceInfo> resoureInfo);

        /// <summary>
        /// End read operation over a Model or inform model server that I am up to date
        /// </summary>
        /// <param name="serviceModelSessionToken">An object contains both data encrytion header and revit session dentity</param>
        /// <param name="dataAccessToken">A token that has ReadId to distingwish one read operation from the other for the
        /// same client under the same Model Version State</param>
        /// <param name="clientModelIdToRegister">When this given is not the default value,
        /// it is the client's request to map the current ServerModelIdToRegister to clientModelIdToRegister
        /// </param>
        [OperationContract(Name = "EndReadData")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelDataAccessTokenExpiredFault))]
        [FaultContract(typeof(ModelDataAccessTokenInvalidFault))]
        [FaultContract(typeof(ModelMissingFault))]
        [FaultContract(typeof(ModelIncompatibleRollbackFault))]
        [FaultContract(typeof(ModelIncompatibleRelinquishFault))]
        [FaultContract(typeof(ModelIncompatibleSTCWithoutSaveFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        Task EndReadDataAsync(ServiceModelSessionToken serviceModelSessionToken,
            ModelDataAccessToken dataAccessToken, Guid clientModelIdToRegister);

        /// <summary>
        /// Ask Model Server to start the preparation for syncing with central
        /// </summary>
        /// <param name="serviceModelSessionToken">An object contains both data encrytion header and revit session dentity</param>
        /// <param name="LocalModelVersion">The current LocalModelVersion.</param>
        [OperationContract(Name = "StartSyncWithCentral")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelMissingFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        [FaultContract(typeof(ModelIncompatibleRollbackFault))]
        [FaultContract(typeof(ModelIncompatibleRelinquishFault))]
        [FaultContract(typeof(ModelIncompatibleSTCWithoutSaveFault))]
        Task StartSyncWithCentralAsync(ServiceModelSessionToken serviceModelSessionToken, ModelVersion LocalModelVersion);

        /// <summary>
        /// Thread-less Transactional Write API 
        /// </summary>
        /// <param name="serviceModelSessionToken">An object contains both data encrytion header and revit session dentity</param>
        /// <param name="localBaseInfo">A ModelBaseInfo refereing to the base version from where the client has operator
        /// for this model. If client is the first to commit model change -> the request has a ClusterInfo filled
        /// with 0,0.
        /// If another client has committed complete edit (no pending job) then return newer version's ModelInfo. 
        /// If another client is in the middle of modification on this version then return a preemptive commit request ID.
        /// </param>
        /// <param name="targetVersion">The model version after the write operation</param>
        /// <returns>ModelDataAccessToken</returns>
        [OperationContract(Name = "BeginWriteData")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelAccessContentionFault))]
        [FaultContract(typeof(ModelAccessDeniedFault))]
        [FaultContract(typeof(ModelHasNewVersionFault))]
        [FaultContract(typeof(ModelIncompatibleRollbackFault))]
        [FaultContract(typeof(ModelIncompatibleRelinquishFault))]
        [FaultContract(typeof(ModelIncompatibleSTCWithoutSaveFault))]
        [FaultContract(typeof(NoSingleUserModelSessionFault))]
        [FaultContract(typeof(ModelMissingFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        Task<ModelDataAccessToken> BeginWriteDataAsync(ServiceModelSessionToken serviceModelSessionToken,
            ModelVersion localBaseInfo, VersionNumber targetVersion);

        /// <summary>
        /// Get the URL, token, or other info for a resource to write model data to.
        /// </summary>
        /// <param name="serviceModelSessionToken">An object contains both data encrytion header and revit session dentity</param>
        [OperationContract(Name = "GetWriteDataCredentials")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        Task<DataWritingCredentials> GetWriteDataCredentialsAsync(ServiceModelSessionToken serviceModelSessionToken);

        /// <summary>
        /// Service method to check if pre-emptive commit is initiated for this model.
        /// This is done by server verifying all the locks.
        /// </summary>
        /// <param name="serviceModelSessionToken">LWCSessionToken of the current user</param>
        /// <param name="mdaToken">Data Access Token</param>
        /// <returns>Returns True if pre-emptive commit is true.</returns>
        [OperationContract(Name = "CheckForPreemptiveCommit")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(ModelIncompatibleRollbackFault))]
        [FaultContract(typeof(ModelIncompatibleRelinquishFault))]
        [FaultContract(typeof(ModelIncompatibleSTCWithoutSaveFault))]
        [FaultContract(typeof(ModelHasNewVersionFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        Task<bool> CheckForPreemptiveCommitAsync(ServiceModelSessionToken serviceModelSessionToken, ModelDataAccessToken mdaToken);

        /// <summary>
        /// A model locking service call for supporting Overlapping Write.
        /// 
        /// This method locks the model when client makes a write request. The client then
        /// requests an exclusive lock to commit a write (or pre-emptie commit), 
        /// which is denied for any other request by contention fault.
        /// 
        /// The lock is granted if the model is free (not going thru pre-emptive commit.
        /// If model is pre-emptive commit, then the ModelHasNewVersionFault is thrown
        /// to let the client know that the model has a new version.
        /// </summary>
        /// <param name="requestcommitWriteDataRequestMessage"></param>
        /// <returns>returns the status of the commit as ModelHasNewVersionFault</returns>
        [OperationContract(Name = "CommitWrite")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelAccessContentionFault))]
        [FaultContract(typeof(ModelAccessDeniedFault))]
        [FaultContract(typeof(ModelCorruptedFault))]
        [FaultContract(typeof(ModelDataAccessTokenExpiredFault))]
        [FaultContract(typeof(ModelDataAccessTokenInvalidFault))]
        [FaultContract(typeof(ModelHasNewVersionFault))]
        [FaultContract(typeof(ModelMissingFault))]
        [FaultContract(typeof(PermissionSourceCorruptionFault))]
        [FaultContract(typeof(ModelIncompatibleRollbackFault))]
        [FaultContract(typeof(ModelIncompatibleRelinquishFault))]
        [FaultContract(typeof(ModelIncompatibleSTCWithoutSaveFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        Task<CommitWriteDataResponseMessage> CommitWriteAsync(CommitWriteDataRequest requestcommitWriteDataRequestMessage);

        /// <summary>
        /// Get the URL(s), token(s), or other info for resource(s) to write model data from.
        /// This is an optimized API from GetDataWritingCredentials 
        /// </summary>
        /// <param name="serviceModelSessionToken">serviceModelSessionToken</param>
        /// <param name="dataAccessToken">dataAccessToken</param>
        /// <param name="resourceId">resourceId</param>
        /// <param name="resourceName">resourceName</param>
        /// <param name="resourceSize">resourceSize</param>
        /// <param name="action">action</param>
        /// <returns>DataWritingCredentials</returns>
        [OperationContract(Name = "GetDataWritingCredentials")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelAccessDeniedFault))]
        [FaultContract(typeof(ModelDataAccessTokenExpiredFault))]
        [FaultContract(typeof(ModelDataAccessTokenInvalidFault))]
        [FaultContract(typeof(ModelHasNewVersionFault))]
        [FaultContract(typeof(ModelMissingFault))]
        [FaultContract(typeof(ModelIncompatibleRollbackFault))]
        [FaultContract(typeof(ModelIncompatibleRelinquishFault))]
        [FaultContract(typeof(ModelIncompatibleSTCWithoutSaveFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        Task<DataWritingCredentials> GetDataWritingCredentialsAsync(ServiceModelSessionToken serviceModelSessionToken,
            ModelDataAccessToken dataAccessToken,
            ModelDataResourceId resourceId,
            string resourceName,
            Int64 resourceSize,
            ModelDataResourceWriteAction action);

        /// <summary>
        /// Called to notify the service that the client wants to abort writing of the
        /// data to the Persistent Storage System.
        /// </summary>
        /// <param name="abortWriteDataRequestMessage">abortWriteDataRequestMessage</param>
        [OperationContract(Name = "AbortWriteData")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        Task AbortWriteDataAsync(AbortWriteDataRequestMessage abortWriteDataRequestMessage);

        /// <summary>
        /// Called to notify the service that the client wants to start transacting against
        /// the model. The request includes the ModelID, LWCSessionToken, and the set of
        /// resource writes to commit. Before transmitting this request the client will have
        /// written all resources to the Persistent Storage System and acquired the set of
        /// resource IDs to commit.
        /// </summary>
        /// <param name="commitWriteDataRequestMessage">commitWriteDataRequestMessage</param>
        /// <returns>CommitWriteDataResponseMessage</returns>
        /// <remarks>ModelIncompatibleRelinquishFault, ModelIncompatibleSTCWithoutSaveFault were added to this method</remarks>
        [OperationContract(Name = "CommitWriteData")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelAccessContentionFault))]
        [FaultContract(typeof(ModelAccessDeniedFault))]
        [FaultContract(typeof(ModelCorruptedFault))]
        [FaultContract(typeof(ModelDataAccessTokenExpiredFault))]
        [FaultContract(typeof(ModelDataAccessTokenInvalidFault))]
        [FaultContract(typeof(ModelHasNewVersionFault))]
        [FaultContract(typeof(ModelMissingFault))]
        [FaultContract(typeof(PermissionSourceCorruptionFault))]
        [FaultContract(typeof(ModelIncompatibleRollbackFault))]
        [FaultContract(typeof(ModelIncompatibleRelinquishFault))]
        [FaultContract(typeof(ModelIncompatibleSTCWithoutSaveFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        Task<CommitWriteDataResponseMessage> CommitWriteDataAsync(CommitWriteDataRequestMessage commitWriteDataRequestMessage);

        /// <summary>
        /// Called to notify the service that the client wants to start single user model session.
        /// </summary>
        /// <param name="serviceModelSessionToken">LWCSessionToken of the current user</param>
        /// <param name="clientModelId">clientModelId</param>
        [OperationContract(Name = "BeginSingleUserModelSession")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelAccessContentionFault))]
        [FaultContract(typeof(ModelMissingFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        [FaultContract(typeof(OperationNotSupportedFault))]
        Task BeginSingleUserModelSessionAsync(ServiceModelSessionToken serviceModelSessionToken, Guid clientModelId);

        /// <summary>
        /// Called to notify the service that the client wants to end single user model session.
        /// </summary>
        /// <param name="serviceModelSessionToken">LWCSessionToken of the current user</param>
        /// <param name="clientModelId">clientModelId</param>
        [OperationContract(Name = "EndSingleUserModelSession")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelMissingFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        [FaultContract(typeof(OperationNotSupportedFault))]
        Task EndSingleUserModelSessionAsync(ServiceModelSessionToken serviceModelSessionToken, Guid clientModelId);

        /// <summary>
        /// Called to check if the client has the lock on the model (e.g. has a single user model session).
        /// </summary>
        /// <param name="serviceModelSessionToken">LWCSessionToken of the current user</param>
        /// <returns>return current session owner's name.</returns>
        [OperationContract(Name = "CheckSingleUserModelSessionOwner")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelMissingFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        [FaultContract(typeof(OperationNotSupportedFault))]
        Task<string> CheckSingleUserModelSessionOwnerAsync(ServiceModelSessionToken serviceModelSessionToken);

        /// <summary>
        /// Called to invalidate the SUMS when SUMS old code wants to co-exist with the 
        /// new worksharing and SUMS 1.0 features.
        /// </summary>
        /// <param name="serviceModelSessionToken">LWCSessionToken of the current user</param>
        /// <returns>return invalidate session owner's name.</returns>
        [OperationContract(Name = "InvalidateSingleUserModelSession")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelMissingFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        [FaultContract(typeof(OperationNotSupportedFault))]
        Task<string> InvalidateSingleUserModelSessionAsync(ServiceModelSessionToken serviceModelSessionToken);

        /// <summary>
        /// Is Up To Date
        /// </summary>
        /// <param name="serviceModelSessionToken">serviceModelSessionToken</param>
        /// <param name="localModelVersion">localModelVersion</param>
        /// <returns>bool</returns>
        /// <remarks>ModelIncompatibleRelinquishFault, ModelIncompatibleSTCWithoutSaveFault were added to this method</remarks>
        [OperationContract(Name = "IsUpToDate")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelAccessDeniedFault))]
        [FaultContract(typeof(ModelCorruptedFault))]
        [FaultContract(typeof(ModelIncompatibleRollbackFault))]
        [FaultContract(typeof(ModelIncompatibleRelinquishFault))]
        [FaultContract(typeof(ModelIncompatibleSTCWithoutSaveFault))]
        [FaultContract(typeof(ModelMissingFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        Task<bool> IsUpToDateAsync(ServiceModelSessionToken serviceModelSessionToken, ModelVersion localModelVersion);

        /// <summary>
        /// The model's state and contention status are determne by comparing
        /// local state to hte state on the server
        /// </summary>
        /// <param name="serviceModelSessionToken">serviceModelSessionToken</param>
        /// <param name="localModelVersion">localModelVersion</param>
        /// <returns>ModelState</returns>
        [OperationContract(Name = "GetModelState")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelAccessDeniedFault))]
        [FaultContract(typeof(ModelCorruptedFault))]
        [FaultContract(typeof(ModelIncompatibleRollbackFault))]
        [FaultContract(typeof(ModelIncompatibleRelinquishFault))]
        [FaultContract(typeof(ModelIncompatibleSTCWithoutSaveFault))]
        [FaultContract(typeof(ModelMissingFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        Task<Autodesk.C4R.Model.Common.ClientServer.DataContract.ModelAccess.ModelState> GetModelStateAsync(ServiceModelSessionToken serviceModelSessionToken,
                         ModelVersion localModelVersion);

        /// <summary>
        /// Get stroage configuration URIs
        /// </summary>
        /// <param name="sessionToken">LWCSessionToken of the current user</param>
        /// <returns>RevitServerStorageConfiguration</returns>
        [OperationContract(Name = "GetRevitServerStorageConfiguration")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        Task<RevitServerStorageConfiguration> GetRevitServerStorageConfigurationAsync(ServiceSessionToken sessionToken);

        /// <summary>
        /// The method returns all post-checkpoint changes in the Permissions Stream that has a version greater than the given sequence number.
        /// </summary>
        /// <param name="requestMessage"></param>
        /// <returns></returns>
        [OperationContract(Name = "ReadAllPermissionsUpdates_Stream")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelAccessContentionFault))]
        [FaultContract(typeof(ModelIncompatibleRollbackFault))]
        [FaultContract(typeof(ModelIncompatibleRelinquishFault))]
        [FaultContract(typeof(ModelIncompatibleSTCWithoutSaveFault))]
        [FaultContract(typeof(PermissionSourceCorruptionFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        [FaultContract(typeof(ModelMissingFault))]
        Task<ReadAllPermissionsUpdatesResponseMessage> ReadAllPermissionsUpdates_StreamAsync(
            ReadAllPermissionsUpdatesRequestMessage requestMessage);

        /// <summary>
        /// Modify list of edited element(s) by client given list of ElementIds 
        /// by checing if Revit Server has permission on them
        /// </summary>
        /// <param name="requestMessage"></param>
        /// <returns></returns>
        [OperationContract(Name = "CheckoutElements")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelAccessContentionFault))]
        [FaultContract(typeof(ModelIncompatibleRollbackFault))]
        [FaultContract(typeof(ModelIncompatibleRelinquishFault))]
        [FaultContract(typeof(ModelIncompatibleSTCWithoutSaveFault))]
        [FaultContract(typeof(PermissionSourceCorruptionFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        [FaultContract(typeof(ModelMissingFault))]
        Task<CheckoutElementsResponseMessage> CheckoutElementsAsync(
            CheckoutElementsRequestMessage requestMessage);

        /// <summary>
        /// Modify existing checkout workset(s) by client 
        /// </summary>
        /// <param name="requestMessage"></param>
        /// <returns></returns>
        [OperationContract(Name = "RelinquishPermissions")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelAccessContentionFault))]
        [FaultContract(typeof(ModelIncompatibleRollbackFault))]
        [FaultContract(typeof(ModelIncompatibleRelinquishFault))]
        [FaultContract(typeof(ModelIncompatibleSTCWithoutSaveFault))]
        [FaultContract(typeof(PermissionSourceCorruptionFault))]
        [FaultContract(typeof(PermissionsKeepOwnershipFailedFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        [FaultContract(typeof(ModelMissingFault))]
        Task<PermissionsUpdatesResponseMessage> RelinquishPermissionsAsync(
            RelinquishPermissionsRequestMessage requestMessage);

        /// <summary>
        /// Periodically called when the client has timed out on a linquish.
        /// Forcibly relinquish all elements operated on by permission user, 
        /// except for the ones being checked out or obtained during the last relinquish period.
        /// </summary>
        /// <param name="requestMessage"></param>
        /// <returns></returns>
        [OperationContract(Name = "ForceRelinquishExceptPermissions")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelAccessContentionFault))]
        [FaultContract(typeof(ModelIncompatibleRollbackFault))]
        [FaultContract(typeof(ModelIncompatibleRelinquishFault))]
        [FaultContract(typeof(ModelIncompatibleSTCWithoutSaveFault))]
        [FaultContract(typeof(PermissionSourceCorruptionFault))]
        [FaultContract(typeof(PermissionsKeepOwnershipFailedFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        [FaultContract(typeof(ModelMissingFault))]
        Task<ForceRelinquishExceptPermissionsResponseMessage>
            ForceRelinquishExceptPermissionsAsync(
                ForceRelinquishExceptPermissionsRequestMessage requestMessage);

        /// <summary>
        /// Add new workset operated on by permission user
        /// </summary>
        /// <param name="requestMessage"></param>
        /// <returns></returns>
        [OperationContract(Name = "CheckoutAndRelinquishWorksets")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelAccessContentionFault))]
        [FaultContract(typeof(ModelIncompatibleRollbackFault))]
        [FaultContract(typeof(ModelIncompatibleRelinquishFault))]
        [FaultContract(typeof(ModelIncompatibleSTCWithoutSaveFault))]
        [FaultContract(typeof(PermissionSourceCorruptionFault))]
        [FaultContract(typeof(PermissionsKeepOwnershipFailedFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        [FaultContract(typeof(ModelMissingFault))]
        Task<CheckoutAndRelinquishWorksetsResponseMessage> CheckoutAndRelinquishWorksetsAsync(
            CheckoutAndRelinquishWorksetsRequestMessage requestMessage);

        /// <summary>
        /// Modify existing checkout workset(s) by client 
        /// </summary>
        /// <param name="requestMessage"></param>
        /// <returns></returns>
        [OperationContract(Name = "GrantDenyRetractEditingRequests")]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(ModelAccessContentionFault))]
        [FaultContract(typeof(ModelIncompatibleRollbackFault))]
        [FaultContract(typeof(ModelIncompatibleRelinquishFault))]
        [FaultContract(typeof(ModelIncompatibleSTCWithoutSaveFault))]
        [FaultContract(typeof(PermissionSourceCorruptionFault))]
        [FaultContract(typeof(UnauthorizedResourceFault))]
        [FaultContract(typeof(UnauthenticatedUserFault))]
        [FaultContract(typeof(ModelMissingFault))]
        Task<GrantDenyRetractEditingRequestsResponseMessage>
            GrantDenyRetractEditingRequestsAsync(
                GrantDenyRetractEditingRequestsRequestMessage requestMessage);
    }
}
