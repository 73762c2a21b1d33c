// Stand-in for the steel connection types catalogue (BondsMigration): one connection type, the command (rule) that builds it.
namespace BondsMigration
{
    public class PaletteItem
    {
        public string Command { get; set; } = "";
    }
}
