// Stand-in for the steel automation COM library: the interface a connection rule implements.
namespace AstSTEELAUTOMATIONLib
{
    public interface IRule
    {
        void Query(AstUI pAstUI);
        void InField(IFiler pFiler);
        void OutField(IFiler pFiler);
        string GetTableName();
        void CreateObjects();
        void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData);
        void FreeUserPages();
        void GetExportData(IRuleExportFiler pExportFiler);
        bool GetFeatureName(ref string FeatureName);
        void InvalidFeature(int reserved);
        bool ConvertFromHRL(HRLConvertFiler filer, string OldHRLRuleName);
    }
}
