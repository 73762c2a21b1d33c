namespace Autodesk.NumberingUI.GUI
{
    /// <summary>The texts a parametric rule dialog shows: its title, description and rule kind.</summary>
    public class ParametricRuleStringDetails
    {
        public ParametricRuleStringDetails(string title, string description, string ruleName)
        {
            Title = title;
            Description = description;
            RuleName = ruleName;
        }

        public string Title { get; }

        public string Description { get; }

        public string RuleName { get; }
    }
}
