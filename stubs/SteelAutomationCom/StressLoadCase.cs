// Stand-in for the steel automation COM library: one load case of a joint with its efforts (N·m, N).
namespace AstSTEELAUTOMATIONLib
{
    public class StressLoadCase
    {
        public string Name { get; set; }
        public double M { get; set; }
        public double N { get; set; }
        public double V { get; set; }
    }
}
