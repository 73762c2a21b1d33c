// Stand-in for the visual-programming host's node types (an item of a dropdown node).
namespace CoreNodeModels
{
    public class DynamoDropDownItem
    {
        public DynamoDropDownItem(string name, object item)
        {
            Name = name;
            Item = item;
        }

        public string Name { get; }

        public object Item { get; }
    }
}
