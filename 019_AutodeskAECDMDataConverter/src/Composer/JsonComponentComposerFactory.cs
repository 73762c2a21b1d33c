/*
 * Maps component type strings to composer instances and keeps one shared instance per compatible
 * composer type across all registrations. A type that was never registered gets a new
 * GenericJsonComponentComposer on every Create call, so Register must run first for a type to
 * resolve to its own composer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.AECDM.DataConverter.Abstractions;

namespace Autodesk.AECDM.DataConverter.Composer
{
    public class JsonComponentComposerFactory : IJsonComponentComposerFactory
    {
        private readonly List<IJsonComponentComposer> _composerPool = new List<IJsonComponentComposer>();
        private readonly Dictionary<string, IJsonComponentComposer> _composers = new Dictionary<string, IJsonComponentComposer>();

        public IJsonComponentComposer Create(String componentType)
        {
            if (_composers.TryGetValue(componentType, out var composer))
            {
                return composer;
            }

            // Except components not found, what is the default/generic composer
            return new GenericJsonComponentComposer();
        }

        public void Register(String componentType, Type composerType)
        {
            if (string.IsNullOrEmpty(componentType))
            {
                throw new ArgumentNullException(nameof(componentType));
            }

            if (composerType == null)
            {
                throw new ArgumentNullException(nameof(composerType));
            }

            // Reuses any pooled instance whose type is composerType or derives from it, so
            // registering keys A and B with the same type yields one shared object.
            var composer = _composerPool.FirstOrDefault(c => composerType.IsAssignableFrom(c.GetType()));

            if (composer == null)
            {
                composer = (IJsonComponentComposer)Activator.CreateInstance(composerType);
                _composerPool.Add(composer);
            }

            // Registering a key again replaces its earlier composer.
            _composers[componentType] = composer;
        }
    }
}
