namespace GenerativeDesignServer.Util;

public interface IRandom
{
    /// <summary>In [0, 1].</summary>
    double NextDouble();

    /// <summary>Both bounds included.</summary>
    int Next(int minValue, int maxValue);

    /// <summary>The state, so that a paused solve can go on with the same numbers.</summary>
    byte[] Serialize();
}
