namespace EnergyAnalysis
{
    /// <summary>The analysis server's answer to a run request: the id it gave the uploaded model.</summary>
    public class CreateRunResponse
    {
        public int ModelId { get; set; }
    }
}
