// Stand-in for the steel host's modelling API: Grid.
using System.Collections.Generic;
using Autodesk.AdvanceSteel.ConstructionTypes;

namespace Autodesk.AdvanceSteel.Modelling
{
    /// <summary>
    /// GetAllElements returns a copy of the Elements list.
    /// </summary>
    public class Grid : ActiveConstructionElement
    {
        public List<GridElement> Elements { get; } = new List<GridElement>();

        public void GetAllElements(ref GridElement[] elements) => elements = Elements.ToArray();

        public override bool IsKindOf(eObjectType type) => type == eObjectType.kGrid || base.IsKindOf(type);
    }
}
