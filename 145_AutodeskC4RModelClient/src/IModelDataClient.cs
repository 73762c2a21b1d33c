using System;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.C4R.Model.Client.DataContracts;
using Autodesk.C4R.Model.Client.DataContracts.ModelData;

namespace Autodesk.C4R.Model.Client
{
	/// <summary>
	/// Restore, history, read and state calls for a single model. There are two restore calls:
	/// RestoreModelAsync takes a plain version, and RestoreModelToVersionAsync takes a timeline
	/// version, so pick the request that matches the number you hold.
	/// ReadDataAtTimelineVersionAsync reads at ReadDataRequest.TargetVersion, and its response
	/// reports base and target as both kinds of version. GetModelStatesAsync takes a bare
	/// ModelBasedRequest. No token parameter has a default, so callers with nothing to cancel pass
	/// CancellationToken.None.
	/// </summary>
	public interface IModelDataClient
	{
		/// <summary>
		/// Restore the model to target version
		/// </summary>
		/// <param name="request">Include modelId to be used in the restore process.</param>
		/// <param name="token"><inheritdoc cref="CancellationToken" path="/summary"/></param>
		/// <returns>The response includes a success message / error message represented by RestoreModelResponse </returns>
		Task<RestoreModelResponse> RestoreModelAsync(RestoreModelRequest request, CancellationToken token);

		/// <summary>
		/// Restore a model to specific timeline version.
		/// </summary>
		/// <param name="request"><see cref="RestoreToTimelineVersionModelRequest"/>.</param>
		/// <param name="token"><inheritdoc cref="CancellationToken" path="/summary"/></param>
		/// <returns>An async task of <see cref="RestoreToTimelineVersionModelResponse"/>.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="request"/> is null.</exception>
		/// <exception cref="InvalidOperationException">The request is not initialized properly.</exception>
		/// <exception cref="InvalidRequestException">The request is not valid.</exception>
		Task<RestoreToTimelineVersionModelResponse> RestoreModelToVersionAsync(RestoreToTimelineVersionModelRequest request, CancellationToken token);

		/// <summary>
		/// Get the complete history of a model.
		/// </summary>
		/// <param name="request"><see cref="GetCompleteModelHistoryQueryRequest"/>.</param>
		/// <param name="token"><inheritdoc cref="CancellationToken" path="/summary"/></param>
		/// <returns>An async task of <see cref="GetCompleteModelHistoryResponse"/>.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="request"/> is null.</exception>
		/// <exception cref="InvalidOperationException">The request is not initialized properly.</exception>
		/// <exception cref="InvalidRequestException">The request is not valid.</exception>
		Task<GetCompleteModelHistoryResponse> GetCompleteModelHistoryAsync(GetCompleteModelHistoryQueryRequest request, CancellationToken token);

		/// <summary>
		/// Reads the model data at a specified timeline version.
		/// </summary>
		/// <param name="request">See <see cref="ReadDataRequest"/> for details.</param>
		/// <param name="token"><inheritdoc cref="CancellationToken" path="/summary"/></param>
		/// <returns>A task that wraps <see cref="ReadDataResponse"/>.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="request"/> is null.</exception>
		/// <exception cref="InvalidOperationException">The request is not initialized properly.</exception>
		/// <exception cref="InvalidRequestException">The request is not valid.</exception>
		Task<ReadDataResponse> ReadDataAtTimelineVersionAsync(ReadDataRequest request, CancellationToken token);

		/// <summary>
		/// Request data states of each elements.
		/// </summary>
		/// <param name="request">Include model info to get ITS result.</param>
		/// <param name="token"><inheritdoc cref="CancellationToken" path="/summary"/></param>
		/// <returns>The response include ITS result and model info.</returns>
		Task<GetModelStatesResponse> GetModelStatesAsync(ModelBasedRequest request, CancellationToken token);
	}
}
