namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// One field of a DSTV record: the attribute token it shows, or a fixed text when the token is
    /// not an attribute, cut to Length characters when Length is above 0.
    /// </summary>
    public struct DstvTag
    {
        public string Token;
        public int Length;

        public DstvTag(string token, int length = 0)
        {
            Token = token;
            Length = length;
        }
    }
}
