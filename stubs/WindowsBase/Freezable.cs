// Stand-in for the desktop framework's base library (runs where that framework is missing): Freezable, an object that can be made read-only.
namespace System.Windows
{
    public abstract class Freezable
    {
        public bool IsFrozen { get; private set; }

        public void Freeze() => IsFrozen = true;
    }
}
