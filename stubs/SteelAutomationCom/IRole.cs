// Stand-in for the steel automation COM library: the interface of a role (the model role and class of a created object).
namespace AstSTEELAUTOMATIONLib
{
    public interface IRole
    {
        string Name { get; set; }
        eClassType ClassType { get; set; }
        bool AttributesEditable { get; set; }
        int get_Attribute(eAttributeCodes code);
        void set_Attribute(eAttributeCodes code, int value);
    }
}
