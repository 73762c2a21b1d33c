using System.Threading;
using System.Threading.Tasks;
using Autodesk.C4R.Model.Client.DataContracts;

namespace Autodesk.C4R.Model.Client
{
	/// <summary>
	/// Ownership and edit request calls for models. Every method except ForceRelinquishUsersV2
	/// requires a CancellationToken. RelinquishUsersAsync and GetUsersWithPermissionsAsync are
	/// overloaded, and the request type selects either the single-model variant or the Rcm variant.
	/// </summary>
	public interface IModelPermissionClient
	{
		/// <summary>
		/// Gets all permissions (elements, worksets, edit requests) within a model.
		/// </summary>
		/// <param name="request">A request that contains the model ID.</param>
		/// <param name="token">A cancellation token to be used while waiting for the request to be completed.</param>
		/// <returns>A <see cref="Task"/> that can be awaited, returning a <see cref="GetAllPermissionsResponse"/> object that includes all of the information related to permissions in the current model.</returns>
		Task<GetAllPermissionsResponse> GetAllPermissionsAsync(GetAllPermissionsRequest request, CancellationToken token);

		/// <summary>
		/// Checkout elements command.
		/// </summary>
		/// <param name="request">Command to checkout elements from takeoffs.</param>
		/// <param name="token">Cancellation token.</param>
		/// <returns>The result of checking out elements.</returns>
		Task<CheckoutElementsResponse> CheckoutElementsAsync(CheckoutElementsRequest request,CancellationToken token);

		/// <summary>
		/// Checkin some elements with post data.
		/// </summary>
		/// <param name="request">Command to checkin elements.</param>
		/// <param name="token">Cancellation token.</param>
		/// <returns>Returns the new updated information with new ownership after check in.</returns>
		Task<RelinquishElementsResponse> RelinquishElementsAsync(RelinquishElementsRequest request,CancellationToken token);

		/// <summary>
		/// Takes worksets; the counterpart of RelinquishWorksetsAsync.
		/// </summary>
		Task<CheckoutWorksetsResponse> CheckoutWorksetsAsync(CheckoutWorksetsRequest request,CancellationToken token);

		/// <summary>
		/// Gives up worksets but keeps any elements named in ElementsToKeep; ownership comes back
		/// as dictionaries keyed by element id and workset id.
		/// </summary>
		Task<RelinquishWorksetsResponse> RelinquishWorksetsAsync(RelinquishWorksetsRequest request,CancellationToken token);

		/// <summary>
		/// Releases everything held by RelinquishAllMineRequest.UserId; the response has the same
		/// fields as RelinquishUsersResponse.
		/// </summary>
		Task<RelinquishAllMineResponse> RelinquishAllMineAsync(RelinquishAllMineRequest request,CancellationToken token);

		/// <summary>
		/// Releases all ownership for the listed user ids in one model; the Rcm overload below
		/// covers several models at once.
		/// </summary>
		Task<RelinquishUsersResponse> RelinquishUsersAsync(RelinquishUsersRequest request, CancellationToken token);

		/// <summary>
		/// Receives a list of user IDs to relinquish, for one or many models, and relinquishes all elements and worksets owned
		/// by the users in the models they are editing.
		/// </summary>
		/// <param name="request">Relinquish data from one or many models.</param>
		/// <param name="token">Cancellation token.</param>
		/// <returns>A per-model list of updated, deleted and reduced ownership as a result of the forced relinquish.</returns>
		Task<RcmRelinquishUsersResponse> RelinquishUsersAsync(RcmRelinquishUsersRequest request, CancellationToken token);

		/// <summary>
		/// Change edit request status (grant, deny).
		/// </summary>
		/// <remarks>
		/// If you have additional comment for granted or denied edit request, you can attach a comment in the same HTTP message.
		/// </remarks>
		/// <param name="request">The request object.</param>
		/// <param name="token">Cancellation token.</param>
		/// <returns>The result of updating an edit request.</returns>
		Task<EditingRequestUpdateResponse> UpdateEditingRequestAsync(EditingRequestUpdateRequest request,CancellationToken token);

		/// <summary>
		/// Retract a requested edit.
		/// </summary>
		/// <remarks>
		/// If it was the the current user who decided to retract the request (opposed to admin), you can attach a comment when posting in the same
		/// HTTP message.
		/// </remarks>
		/// <param name="request">The request to retract.</param>
		/// <param name="token">Cancellation token.</param>
		/// <returns>The result of retracting an edit request.</returns>
		Task<RetractEditingRequestResponse> RetractEditingRequestAsync(RetractEditingRequestRequest request,CancellationToken token);

		/// <summary>
		/// List users with at least one element in a given model.
		/// </summary>
		/// <param name="request">Contains current model info.</param>
		/// <param name="token">Cancellation token.</param>
		/// <returns>All users who own at least one element in a given model.</returns>
		Task<GetUsersWithPermissionsResponse> GetUsersWithPermissionsAsync(GetUsersWithPermissionsRequest request, CancellationToken token);

		/// <summary>
		/// List users with at least one element in a give model.
		/// </summary>
		/// <param name="request">List of model ids to get permissions from.</param>
		/// <param name="token">A <see cref="CancellationToken"/> that can be used to cancel the operation.</param>
		/// <returns><see cref="RcmGetUsersWithPermissionsResponse"/></returns>
		Task<RcmGetUsersWithPermissionsResponse> GetUsersWithPermissionsAsync(RcmModelBasedRequest request, CancellationToken token);

		/// <summary>
		/// Unlike the other methods, the token has a default. Takes the same request as
		/// RelinquishUsersAsync but returns RelinquishUsersResponseV2, whose fields match the base.
		/// </summary>
		Task<RelinquishUsersResponseV2> ForceRelinquishUsersV2(RelinquishUsersRequest request, CancellationToken token = default);
	}
}
