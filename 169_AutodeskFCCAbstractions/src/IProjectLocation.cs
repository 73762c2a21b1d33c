/*
 * Gives a project location's total transform, which maps points through ITransform.OfPoint.
 */
namespace Autodesk.FCC.Abstractions
{
    public interface IProjectLocation
    {
        ITransform GetTotalTransform();
    }
}
