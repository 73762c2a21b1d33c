using System;

namespace DynamoPlayer
{
    /// <summary>A refused player request; the code is the HTTP status the player server answers with.</summary>
    public class DynamoApiException : Exception
    {
        public DynamoApiException(string message, ErrorCode code) : base(message)
        {
            Code = code;
        }

        public ErrorCode Code { get; }
    }

    public enum ErrorCode
    {
        BadRequest = 400,
        Forbidden = 403,
        NotFound = 404,
        InternalError = 500
    }
}
