/*
 * Stores a host language value behind the ILanguageType abstraction, in a private read-only field.
 */
namespace Autodesk.FCC.Abstractions
{
	public class LanguageTypeAdapter : ILanguageType
	{
		private readonly global::Autodesk.Revit.ApplicationServices.LanguageType _languageType;

		public LanguageTypeAdapter(global::Autodesk.Revit.ApplicationServices.LanguageType languageType) 
		{ 
			_languageType = languageType; 
		}
	}
}
