// Stand-in for the steel host's modelling API: the base of features, with the recipe their body is cut by.
using Autodesk.AdvanceSteel.Contours;

namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public class FeatureObject : ActiveConstructionElement
    {
        /// <summary>How the feature's body is built; null when it has none.</summary>
        public IBodyRecipe Recipe { get; set; }

        /// <summary>The part the feature belongs to; null until it is added to one.</summary>
        public AtomicElement GetOwner() => (this as Modelling.Feature)?.Owner;
    }
}
