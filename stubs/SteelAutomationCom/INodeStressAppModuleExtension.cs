// Stand-in for the steel automation COM library: the further interface of a joint design module (load-case page).
namespace AstSTEELAUTOMATIONLib
{
    public interface INodeStressAppModuleExtension
    {
        void GetUserTorsorsPage(RulePage pageRet);
        void FreeUserTorsorsPage();
        int RecalculateSimpleMaxTorsor { get; set; }
    }
}
