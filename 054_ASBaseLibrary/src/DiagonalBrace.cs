namespace ASBaseLibrary
{
    /// <summary>
    /// The diagonal brace of a roof anti-sag system; the base rule keeps one but reads no data into it.
    /// </summary>
    public class DiagonalBrace
    {
    }
}
