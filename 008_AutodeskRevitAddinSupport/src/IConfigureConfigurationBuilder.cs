/*
 * Declares one contributor to configuration: a key naming it, and a Build step that adds sources
 * to an IConfigurationBuilder with services available.
 */
using System;
using Microsoft.Extensions.Configuration;

namespace Autodesk.Revit.Addin.Support
{
    public interface IConfigureConfigurationBuilder
    {
        string ConfigurationKey { get; }

        void Build(
            IServiceProvider serviceProvider,
            IConfigurationBuilder builder);
    }
}
