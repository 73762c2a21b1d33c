// Stand-in for the CAD host's direct 3D drawing API: IDirectContext3DServer, a server that draws into the 3D scene.
using System;
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.Revit.DB.DirectContext3D
{
    public interface IDirectContext3DServer : IExternalServer
    {
        string GetApplicationId();

        string GetSourceId();

        bool UsesHandles();

        bool CanExecute(View view);

        Outline GetBoundingBox(View view);

        bool UseInTransparentPass(View view);

        void RenderScene(View view, DisplayStyle displayStyle);
    }
}
