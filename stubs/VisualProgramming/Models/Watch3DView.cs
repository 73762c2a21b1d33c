// Stand-in for the visual-programming host's 3D view control: Watch3DView.
namespace Dynamo.Controls
{
    public class Watch3DView
    {
    }
}
