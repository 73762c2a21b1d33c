// Stand-in for the steel automation COM library: the units of measure of the host's document.
namespace AstSTEELAUTOMATIONLib
{
    public interface IUnitsManager
    {
        void getUnitOfMoment(IUnit unit);
        void getUnitOfForce(IUnit unit);
        void getUnitOfDistance(IUnit unit);
    }
}
