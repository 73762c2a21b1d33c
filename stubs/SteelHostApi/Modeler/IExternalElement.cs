// Stand-in for the steel host's modeler API: an element of another application that steel objects use as input.
namespace Autodesk.AdvanceSteel.Modeler
{
    public interface IExternalElement
    {
        string Material { get; }
        Autodesk.AdvanceSteel.Geometry.Matrix3d CS { get; }
        IModeler GetModeler(int modelerType, BodyContext.eBodyContext bodyCtx, out Autodesk.AdvanceSteel.Geometry.Matrix3d matStart2WCS);
    }
}
