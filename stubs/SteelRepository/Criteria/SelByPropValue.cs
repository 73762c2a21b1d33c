// Stand-in for the steel host's database repository library: selects the rows whose property equals a value.
namespace ASRepository.Criteria
{
    public class SelByPropValue<T, TValue> : ICriteria<T>
    {
        public SelByPropValue(string propertyName, TValue value)
        {
            PropName = propertyName;
            Value = value;
        }

        public string PropName { get; }
        public TValue Value { get; }
    }
}
