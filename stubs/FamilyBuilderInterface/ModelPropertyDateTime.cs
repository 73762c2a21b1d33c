// Stand-in for the family builder's interface library: ModelPropertyDateTime, a part property holding a System.DateTime.
public class ModelPropertyDateTime : ModelProperty
{
    public System.DateTime Value { get; set; }
}
