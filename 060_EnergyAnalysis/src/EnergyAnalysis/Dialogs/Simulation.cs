namespace EnergyAnalysis.Dialogs
{
    /// <summary>One systems-analysis workflow in the dialog's list, shown by its name.</summary>
    public class Simulation
    {
        public Simulation(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public override string ToString() => Name;
    }
}
