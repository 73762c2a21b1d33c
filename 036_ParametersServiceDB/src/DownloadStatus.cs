namespace ParametersServiceDB
{
    /// <summary>
    /// How a download from the parameters service ended; Success is the default.
    /// </summary>
    public enum DownloadStatus
    {
        Success,
        NotFound,
        BadRequest,
        NetworkError,
        ServerError,
        Unauthenticated,
        AccessDenied
    }
}
