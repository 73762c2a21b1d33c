using Autodesk.C4R.Versioning.Client;
using Autodesk.Http;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Collaborate;
using DataStorageClient.Exceptions;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Revit.CloudWorksharing.Clients.Shared
{
    /// <summary>
    /// Provides a valid OAuth2 access token to authorize requests to the A360 farm services.
    /// </summary>
    [SuppressMessage("ReSharper", "IdentifierTypo")]
    public class AutodeskNetOAuth2Signer : IRestRequestSigner
    {
        /// <inheritdoc />
        public Task<Autodesk.Extensions.Maybe<AuthenticationHeaderValue>> SignAsHeader(IRestClientContext context, CancellationToken cancellationToken)
        {
            // The header is read fresh on every request, since this signer keeps no cache.
            var headerStr = ManageSSO.getOAuth2Header();
            // An unparsable header, or one with an empty token, triggers one sign-in and one
            // second attempt.
            if( !AuthenticationHeaderValue.TryParse( headerStr, out var header ) 
                || string.IsNullOrWhiteSpace( header?.Parameter ) )
            {
                using var helper = new ExceptionHelper.NativeExceptionHelper(
                new KeyValuePair<string, System.Exception>( "RevitServerUnauthenticatedUserNativeException", new UnauthenticatedClientUserException() ) );

                // This does not have to be localized.  This gets put into preprocessed exception message which
                // it getting looked up in the native resource file.  It's just for debugging purposes.
                // Don't pass a resource for the parameter, c# will do a temporary conversion for a temporary destructor which
                // causes the reference address sent to c++ become invalid.
                string _ = string.Empty;
                // This will throw an exception back if the service is actually unreachable and
                // immediately produce an error message to the user instead of attempting a
                // web session with no result.  Will fall through to the invalid session
                // exception in this case
                ManageSSO.logIntoA360( ref _, helper );
                // try again to obtain the access token
                headerStr = ManageSSO.getOAuth2Header();
                // Parse, not TryParse. A header that still can't be read after sign-in throws
                // instead of being sent.
                header = AuthenticationHeaderValue.Parse( headerStr );

            }

            return Task.FromResult(Autodesk.Extensions.Maybe<AuthenticationHeaderValue>.From(header));
        }

        /// <inheritdoc />
        public Task<Autodesk.Extensions.Maybe<string>> SignAsPayload(IRestClientContext context, CancellationToken cancellationToken)
        {
            // Only header signing is used. Payload and custom signing always return empty.
            return Task.FromResult(Autodesk.Extensions.Maybe<string>.None);
        }
        
        public Task<Autodesk.Extensions.Maybe<T>> SignAsCustom<T>(IRestClientContext context, CancellationToken cancellationToken) where T : class
        {
            return Task.FromResult(Autodesk.Extensions.Maybe<T>.None);
        }
        
        /// <summary>
        /// No token is cached, so there is nothing to invalidate.
        /// </summary>
        public void InvalidateSigning(IRestClientContext context)
        {
            // no caching
        }

        /// <summary>The HTTP framework's signing call: the header from <see cref="SignAsHeader"/>.</summary>
        public async Task SignAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var header = await SignAsHeader(null, cancellationToken).ConfigureAwait(false);
            if (header.HasValue)
                request.Headers.Authorization = header.Value;
        }

        /// <summary>No token is cached, so a 401 is not tried again with a renewed one.</summary>
        public Task<bool> RefreshAsync(CancellationToken cancellationToken) => Task.FromResult(false);
    }
}
