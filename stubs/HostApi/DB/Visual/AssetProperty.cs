// Stand-in for the CAD host's data-model API: AssetProperty, one named value of a rendering asset, with the assets connected to it.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Visual
{
    public class AssetProperty : APIObject
    {
        private readonly List<AssetProperty> m_connected = new List<AssetProperty>();

        public AssetProperty(string name, AssetPropertyType type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }

        public AssetPropertyType Type { get; }

        public int NumberOfConnectedProperties => m_connected.Count;

        public AssetProperty GetConnectedProperty(int index) => m_connected[index];

        public IList<AssetProperty> GetAllConnectedProperties() => new List<AssetProperty>(m_connected);

        /// <summary>The stand-in's way to connect an asset (e.g. a texture) to the property.</summary>
        public void AddConnectedAsset(Asset asset) => m_connected.Add(asset);
    }
}
