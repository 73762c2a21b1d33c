// Stand-in for the desktop framework's base library (runs where that framework is missing): SortDescription, a property path and direction to sort by.
namespace System.ComponentModel
{
    public struct SortDescription
    {
        public SortDescription(string propertyName, ListSortDirection direction)
        {
            PropertyName = propertyName;
            Direction = direction;
        }

        public string PropertyName { get; }

        public ListSortDirection Direction { get; }
    }
}
