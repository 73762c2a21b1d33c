namespace MigrationCore
{
    /// <summary>The groups the main window shows its categories in.</summary>
    public enum CategoryType { CONTENT1, CONTENT2, SETTINGS }

    /// <summary>Data source names of DatabaseConfiguration.xml.</summary>
    public enum DBEnum { AstorBase, AstorCurrentAddIn, AstorDetailsBase, AstorGratings, AstorProfiles, AstorRules, AstorSettings }

    public enum LogItemType { Title, Subtitle, Message }

    public enum SupportFileType { BoM, ConnectionTemplate, Prototypes, StandardPart, Symbols, Template, TransformationFiles }

    public enum VersionsEnum { AutodeskAdvanceSteel2020, AutodeskAdvanceSteel2021, AutodeskAdvanceSteel2022, AutodeskAdvanceSteel2023 }
}
