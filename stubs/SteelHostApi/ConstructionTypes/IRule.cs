// Stand-in for the steel host's managed API: the .NET joint rule interface (asks its input, creates its objects, saves and loads its parameters, builds its property pages).
using Autodesk.AdvanceSteel.CADLink.Database;

namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public interface IRule
    {
        ObjectId JointId { get; set; }

        void Query(IUI UI);

        void CreateObjects();

        void Save(IFiler Filer);

        void Load(IFiler Filer);

        void GetRulePages(IRuleUIBuilder Builder);
    }
}
