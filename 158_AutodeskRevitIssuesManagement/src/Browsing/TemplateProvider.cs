namespace Autodesk.Revit.Issues.Management.Browsing
{
    using System.IO;

    /// <summary>
    /// Provides web page templates.
    /// </summary>
    public class TemplateProvider : ITemplateProvider
    {

        /// <inheritdoc/>
        public string LoadTemplate(string templateName)
        {
            // Templates are found relative to the directory this assembly was loaded from, not the
            // working directory.
            var assemblyDir = Path.GetDirectoryName(typeof(TemplateProvider).Assembly.Location);

            if(assemblyDir == null)
            {
                throw new DirectoryNotFoundException("Cannot find assembly directory.");
            }

            // The path uses the requested template name; for example it
            // resolves to <assembly dir>\Browsing\templates\<template name>.
            var templatePath = Path.Combine(assemblyDir, nameof(Browsing), "templates", templateName);

            // Throws if the template file is missing or cannot be read.
            return File.ReadAllText(templatePath);
        }
    }
}
