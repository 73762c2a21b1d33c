// Stand-in for the steel automation COM library: the interface a joint design module implements.
namespace AstSTEELAUTOMATIONLib
{
    public interface INodeStressAppModule
    {
        StressModuleJoint Joint { get; set; }
        string ModuleName { get; }
        string Standard { get; set; }
        bool DesignEngineAvailable();
        void InitializeDesignModuleData();
        eJointStatus CheckJoint();
        eJointStatus PresizeJoint();
        eJointStatus ImportJoint();
        eJointStatus ExportJoint();
        string GetLastReportFilename(bool bQuickReportFilename);
        void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData);
        void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData);
        void FreeUserPages();
    }
}
