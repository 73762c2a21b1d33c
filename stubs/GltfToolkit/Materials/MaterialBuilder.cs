// Stand-in for the glTF toolkit library: MaterialBuilder, a material's channel parameters.
using System.Collections.Generic;

namespace SharpGLTF.Materials
{
    public class MaterialBuilder
    {
        private readonly Dictionary<(KnownChannel, KnownProperty), object> _parameters = new Dictionary<(KnownChannel, KnownProperty), object>();

        public MaterialBuilder(string name = null) => Name = name;

        public string Name { get; set; }

        public MaterialBuilder WithChannelParam(KnownChannel channel, KnownProperty property, object parameter)
        {
            _parameters[(channel, property)] = parameter;
            return this;
        }

        public object GetChannelParam(KnownChannel channel, KnownProperty property) =>
            _parameters.TryGetValue((channel, property), out object value) ? value : null;
    }
}
