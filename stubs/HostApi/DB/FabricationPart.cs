// Stand-in for the CAD host's data-model API: FabricationPart, a fabrication duct or pipe part with its dimensions and product list.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Fabrication;

namespace Autodesk.Revit.DB
{
    public class FabricationPart : Element
    {
        public int ServiceId { get; set; }
        public bool Straight { get; set; }
        public ConnectorManager ConnectorManager { get; } = new ConnectorManager();
        public List<FabricationDimensionDefinition> Dimensions { get; set; } = new List<FabricationDimensionDefinition>();
        public List<FabricationPartSizeMap> ProductListSizes { get; set; } = new List<FabricationPartSizeMap>();
        private readonly Dictionary<FabricationDimensionDefinition, double> m_values = new Dictionary<FabricationDimensionDefinition, double>();

        public bool IsAStraight() => Straight;
        /// <summary>
        /// Always false in this stub, unlike Revit, where a tap part gives true.
        /// </summary>
        public bool IsATap() => false;
        /// <summary>
        /// Always false in this stub, unlike Revit, where a hanger part gives true.
        /// </summary>
        public bool IsAHanger() => false;
        public bool IsProductList() => ProductListSizes.Count > 0;
        public IList<FabricationPartSizeMap> GetProductListSizes() => ProductListSizes;
        public IList<FabricationDimensionDefinition> GetDimensionDefinitions() => Dimensions;
        public double GetDimensionValue(FabricationDimensionDefinition dim) => m_values.TryGetValue(dim, out double v) ? v : dim.Value;
        public void SetDimensionValue(FabricationDimensionDefinition dim, double value)
        {
            double old = GetDimensionValue(dim);
            m_values[dim] = value;
            Modify(() => m_values[dim] = old);
        }
    }
}
