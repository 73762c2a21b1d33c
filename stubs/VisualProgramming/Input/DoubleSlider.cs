// Stand-in for the visual-programming host's node types: DoubleSlider (a number input with a range).
using System.Text.Json;

namespace CoreNodeModels.Input
{
    public class DoubleSlider : SliderBase<double>
    {
        protected internal override void Load(JsonElement node)
        {
            Value = node.GetProperty("InputValue").GetDouble();
            Min = node.GetProperty("MinimumValue").GetDouble();
            Max = node.GetProperty("MaximumValue").GetDouble();
            Step = node.GetProperty("StepValue").GetDouble();
        }
    }
}
