// Stand-in for the CAD host's data-model API: ExternalDataType, a piece of external data an external-data server made (its id, server, data source, properties, initial transform and object categories).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ExternalDataType : APIObject
    {
        private readonly Dictionary<string, string> m_properties;
        private Transform m_initialTransform = Transform.Identity;
        private IList<string> m_objectCategories = new List<string>();

        /// <summary>The host-side proxy of this data, where the host handed one in.</summary>
        public new dynamic m_proxy => getProxy();

        public ExternalDataType()
            : this(Guid.Empty, Guid.Empty, new Dictionary<string, string>())
        {
        }

        public ExternalDataType(Guid id, Guid serverId, IDictionary<string, string> properties)
        {
            Id = id;
            ServerId = serverId;
            m_properties = new Dictionary<string, string>(properties ?? new Dictionary<string, string>());
        }

        public Guid Id { get; set; }
        public Guid ServerId { get; }
        public string DataSource { get; set; }
        public string DisplayName { get; set; }
        public bool AutoUpdate { get; set; }

        /// <summary>Whether the data is drawn; placeholders for unsupported data are not.</summary>
        public bool IsDrawable { get; set; } = true;

        public string GetProperty(string key) => key != null && m_properties.TryGetValue(key, out string value) ? value : null;

        public void SetProperty(string key, string value) => m_properties[key] = value;

        public IDictionary<string, string> GetPropertiesInformation() => new Dictionary<string, string>(m_properties);

        /// <summary>The "Version" property as a number, -1 when there is none.</summary>
        public int GetVersion() => int.TryParse(GetProperty("Version"), out int version) ? version : -1;

        public void SetInitialTransform(Transform transform) => m_initialTransform = transform ?? Transform.Identity;

        public Transform GetInitialTransform() => m_initialTransform;

        public IList<string> GetObjectCategories() => new List<string>(m_objectCategories);

        public void SetObjectCategories(IList<string> categories) => m_objectCategories = new List<string>(categories ?? new List<string>());
    }
}
