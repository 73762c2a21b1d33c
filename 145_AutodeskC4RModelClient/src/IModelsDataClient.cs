using System.Threading;
using System.Threading.Tasks;
using Autodesk.C4R.Model.Client.DataContracts;
using Autodesk.C4R.Model.Client.DataContracts.ModelsPaginated;

namespace Autodesk.C4R.Model.Client
{
	/// <summary>
	/// Model listing, lookup and update calls. Every token has a default, so callers may leave it
	/// out. GetAllInternalModelsAsync and BatchGetModelsAsync both return
	/// GetInternalModelsResponse, so one handler can read either. UpdateModelRequest.ModelId throws
	/// when Model is null, so set Model before calling UpdateModelAsync.
	/// </summary>
	public interface IModelsDataClient
	{
		/// <summary>
		/// Delete a model
		/// </summary>
		/// <param name="request"><see cref="DeleteModelRequest"/></param>
		/// <param name="token"><see cref="CancellationToken"/></param>
		/// <returns>The response including a success message / error message represented by <see cref="DeleteModelResponse"/></returns>
		Task<DeleteModelResponse> DeleteModelAsync(DeleteModelRequest request, CancellationToken token = default);

		/// <summary>
		/// Get all models from a single TSM.
		/// </summary>
		/// <param name="request"><see cref="GetAllModelsRequest"/></param>
		/// <param name="token"><see cref="CancellationToken"/></param>
		/// <returns>The response include all models information.</returns>
		Task<GetAllModelsResponse> GetAllModelsAsync(GetAllModelsRequest request, CancellationToken token = default);


		/// <summary>
		/// Lists models as internal records. Shares its response type with BatchGetModelsAsync,
		/// which limits the set to the given URNs.
		/// </summary>
		Task<GetInternalModelsResponse> GetAllInternalModelsAsync(GetInternalModelsRequest request,
			CancellationToken token = default);

		/// <summary>
		/// Retrieve model data.
		/// </summary>
		/// <param name="request"><see cref="GetModelRequest"/></param>
		/// <param name="token"><see cref="CancellationToken"/></param>
		/// <returns>The response include the model information.</returns>
		Task<GetModelResponse> GetModelAsync(GetModelRequest request, CancellationToken token = default);

		/// <summary>
		/// Update syncQueueMode in model info.
		/// </summary>
		/// <param name="request"><see cref="UpdateModelRequest"/></param>
		/// <param name="token"><see cref="CancellationToken" /></param>
		/// <returns>The response include updated model information.</returns>
		Task<UpdateModelResponse> UpdateModelAsync(UpdateModelRequest request, CancellationToken token = default);

		/// <summary>
		/// Get model from the TSM that have given URNs.
		/// </summary>
		/// <param name="request"><see cref="BatchGetModelsRequest"/></param>
		/// <param name="token"><see cref="CancellationToken"/></param>
		/// <returns>The response include all model information.</returns>
		Task<GetInternalModelsResponse> BatchGetModelsAsync(BatchGetModelsRequest request, CancellationToken token = default);

		/// <summary>
		/// Get model access, containing model version and model data.
		/// Note that Version info and modelData are optional part of the response. They will be set to null if "getVersion", "getModelData" is set to false in
		/// the query parameters. Default value is True.
		/// </summary>
		/// <param name="request"><see cref="GetModelAccessRequest"/></param>
		/// <param name="token"><see cref="CancellationToken"/></param>
		/// <returns>The response include version and data of the model.</returns>
		Task<GetModelAccessResponse> GetModelAccessAsync(GetModelAccessRequest request, CancellationToken token = default);

		/// <summary>
		/// Get all the models in a project. Also retrieve the model users that have permission to operate the model. The model users are paginated.
		/// </summary>
		/// <param name="request"><see cref="GetAllModelsPaginatedRequest"/></param>
		/// <param name="token"><see cref="CancellationToken"/></param>
		/// <returns>The response include all models information.</returns>
		Task<GetAllModelsPaginatedResponse> GetAllModelsPaginatedAsync(GetAllModelsPaginatedRequest request,
			CancellationToken token = default);
	}
}
