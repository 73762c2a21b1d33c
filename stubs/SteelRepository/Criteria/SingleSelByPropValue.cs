// Stand-in for the steel host's database repository library: selects the row whose column equals a value.
namespace ASRepository.Criteria
{
    public class SingleSelByPropValue<T, TValue> : ISingleSelectCriteria<T>
    {
        public SingleSelByPropValue(string propertyName, TValue value)
        {
            Columns = new[] { propertyName };
            Values = new object[] { value };
            PropName = propertyName;
            Value = value;
        }

        public string PropName { get; }
        public TValue Value { get; }

        public string[] Columns { get; }
        public object[] Values { get; }
    }
}
