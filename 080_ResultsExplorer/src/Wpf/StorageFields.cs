/*
 * Names the two stored fields, one for default templates and one for user-defined templates.
 */
namespace ResultsExplorer.Wpf;

public enum StorageFields
{
    DefaultTemplates,
    UserDefinedTemplates
}
