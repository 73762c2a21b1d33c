// Stand-in for the family builder's interface library: ModelPropertyDecimal, a part property holding an amount (a cost).
public class ModelPropertyDecimal : ModelProperty
{
    public decimal Value { get; set; }

    public override string ToString() => Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
}
