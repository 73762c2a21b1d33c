/*
 * Maps one configuration element's attributes to typed properties. Each property reads and writes
 * the element's indexer under a key from ConfigurationConstants. The attributes supply the value
 * whenever the file leaves one out.
 */
using System.Configuration;

namespace Autodesk.C4R.Model.Common.ClientServer.Proxy.Configurations {
    /// <summary>
    /// A service endpoint in the configuration file: scheme, host, port and path.
    /// </summary>
    public class EndpointElement : ConfigurationElement {

        [ConfigurationProperty(ConfigurationConstants.SchemeProperty, DefaultValue = "https")]
        public string Scheme {
            get { return (string)this[ConfigurationConstants.SchemeProperty]; }
            set { this[ConfigurationConstants.SchemeProperty] = value; }
        }

        /// <summary>
        /// IsRequired makes the configuration system throw while loading any endpoint element that
        /// has no host attribute.
        /// </summary>
        [ConfigurationProperty(ConfigurationConstants.HostProperty, IsRequired = true)]
        public string Host {
            get { return (string)this[ConfigurationConstants.HostProperty]; }
            set { this[ConfigurationConstants.HostProperty] = value; }
        }

        /// <summary>-1: the scheme's default port.</summary>
        [ConfigurationProperty(ConfigurationConstants.PortProperty, DefaultValue = -1)]
        public int Port {
            // The configuration system converts the attribute to the property's int type, so a
            // non-numeric port fails when the file is loaded rather than at this cast.
            get { return (int)this[ConfigurationConstants.PortProperty]; }
            set { this[ConfigurationConstants.PortProperty] = value; }
        }

        [ConfigurationProperty(ConfigurationConstants.PathProperty, DefaultValue = "")]
        public string Path {
            get { return (string)this[ConfigurationConstants.PathProperty]; }
            set { this[ConfigurationConstants.PathProperty] = value; }
        }
    }
}
