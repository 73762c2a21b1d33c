namespace Autodesk.Extensions.Http.ForgeOAuth;

using Autodesk.Extensions.Http.ForgeOAuth.Exceptions;

/// <summary>
/// The token endpoint rejected the client's credentials ("invalid_credentials").
/// </summary>
public sealed class ForgeUnauthorizedException : Exception
{
    public ForgeUnauthorizedException(ForgeOAuthClientException inner) : base(inner.Message, inner)
    {
    }
}
