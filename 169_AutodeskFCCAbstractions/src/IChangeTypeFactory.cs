/*
 * Creates change types for element deletion, addition or any change, and joins two into one.
 */
namespace Autodesk.FCC.Abstractions
{
    public interface IChangeTypeFactory
    {
        IChangeType ElementDeletion();

        IChangeType ElementAddition();

        IChangeType ElementAny();

        IChangeType Concatenate(IChangeType first, IChangeType second);
    }
}
