namespace GenerativeDesignServer.Util;

/// <summary>A logged span of work: its end is logged on Dispose, once.</summary>
public interface IScope : IDisposable
{
    void Log(string message);

    void Exit(string exitMessage);
}
