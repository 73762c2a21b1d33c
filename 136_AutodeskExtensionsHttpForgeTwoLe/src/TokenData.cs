namespace Autodesk.Extensions.Http.ForgeTwoLegged
{
    /// <summary>
    /// The common token model for OAuth 2.
    /// </summary>
    /// <remarks>
    /// See: https://tools.ietf.org/html/rfc6749#section-5
    /// </remarks>
    public sealed class TokenData
    {
        /// <summary>
        /// Gets or sets the access token.
        /// </summary>
        /// <remarks>
        /// See: https://tools.ietf.org/html/rfc6749#section-5.1
        /// </remarks>
        public string AccessToken { get; set; }

        /// <summary>
        /// Gets or sets the expiration time in seconds since the response was generated.
        /// </summary>
        /// <remarks>
        /// See: https://tools.ietf.org/html/rfc6749#section-5.1
        /// </remarks>
        public int ExpiresIn { get; set; }

        /// <summary>
        /// Gets or sets the token type.
        /// </summary>
        /// <remarks>
        /// See: https://tools.ietf.org/html/rfc6749#section-5.1
        /// </remarks>
        public string TokenType { get; set; }
    }
}
