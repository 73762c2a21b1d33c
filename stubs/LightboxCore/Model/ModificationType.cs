// Stands in for the association engine library: ModificationType, what kinds of change a modified element had.
using System;

namespace LightboxCore.Model
{
    [Flags]
    public enum ModificationType
    {
        None = 0,
        Transform = 1,
        Geometry = 2,
        Property = 4
    }
}
