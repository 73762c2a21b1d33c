// Stand-in for the steel host's modeler API: GraphicsGenerationDataHistory, the record of an object's generated graphics (held by callers, no members called yet).
namespace Autodesk.AdvanceSteel.Modeler
{
    public class GraphicsGenerationDataHistory
    {
    }
}
