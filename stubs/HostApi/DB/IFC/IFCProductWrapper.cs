// Stand-in for the CAD host's data-model API: IFCProductWrapper, the products an export step made and the levels they go on.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.IFC
{
    public class IFCProductWrapper : IDisposable
    {
        private readonly Dictionary<IFCAnyHandle, IFCExtrusionCreationData> m_extrusionData = new Dictionary<IFCAnyHandle, IFCExtrusionCreationData>();

        private IFCProductWrapper(bool allowRelateToLevel) => AllowRelateToLevel = allowRelateToLevel;

        public static IFCProductWrapper Create(ExporterIFC exporterIFC, bool allowRelateToLevel) => new IFCProductWrapper(allowRelateToLevel);

        public bool AllowRelateToLevel { get; }

        /// <summary>The products added, each with its level (null: none).</summary>
        public IList<KeyValuePair<IFCAnyHandle, IFCLevelInfo>> Products { get; } = new List<KeyValuePair<IFCAnyHandle, IFCLevelInfo>>();

        public void AddElement(IFCAnyHandle handle, IFCLevelInfo levelInfo, IFCExtrusionCreationData data, bool relateToLevel)
        {
            if (handle == null) throw new ArgumentNullException(nameof(handle));
            Products.Add(new KeyValuePair<IFCAnyHandle, IFCLevelInfo>(handle, AllowRelateToLevel && relateToLevel ? levelInfo : null));
            if (data != null) m_extrusionData[handle] = data;
        }

        public IFCExtrusionCreationData FindExtrusionCreationParameters(IFCAnyHandle handle) =>
            handle != null && m_extrusionData.TryGetValue(handle, out IFCExtrusionCreationData data) ? data : null;

        public void Dispose()
        {
        }
    }
}
