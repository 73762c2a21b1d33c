/*
 * Web component named "modelchanges" whose GetUri override always returns one fixed absolute page
 * address.
 */
using Autodesk.Revit.WebUI;
using Autodesk.Revit.DB;

namespace Autodesk.LightboxUI.WebUI
{
	internal class ModelChangesWebComponent : WebUIComponentBase
	{
		public override string Name
		{
			get
			{
				return "modelchanges";
			}
		}

		public override string GetUri()
		{
			return "https://components.example/integrations/components/modelchanges.html";
		}
	}
}
