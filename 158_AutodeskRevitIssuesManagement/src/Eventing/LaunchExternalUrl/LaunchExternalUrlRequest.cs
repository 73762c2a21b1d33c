/*
 * Holds a non-null URL and whether to sign it; signing is off unless asked for.
 */
namespace Autodesk.Revit.Issues.Management.Eventing.LaunchExternalUrl;

public class LaunchExternalUrlRequest : BaseRequest
{
    public LaunchExternalUrlRequest(string url, bool sign = false) : base(false)
    {
        Url = url ?? throw new ArgumentNullException(nameof(url));
        Sign = sign;
    }

    public string Url { get; }
    public bool Sign { get; }
}
