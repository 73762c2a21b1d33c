namespace GenerativeDesignServer.Util;

/// <summary>A handle on the port source; ports it gives stay reserved until it is disposed.</summary>
public interface IPorts : IDisposable
{
    int Next();
}
