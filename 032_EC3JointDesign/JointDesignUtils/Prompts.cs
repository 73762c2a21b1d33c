namespace JointDesignUtils
{
    /// <summary>
    /// The report texts by name. The library's text table is not part of this tree, so each name
    /// stands for itself.
    /// </summary>
    public class Prompts
    {
        public static Prompts Instance { get; } = new Prompts();

        public string this[string name]
        {
            get { return name; }
        }
    }
}
