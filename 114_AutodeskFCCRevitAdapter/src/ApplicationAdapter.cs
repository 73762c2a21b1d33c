/*
 * Exposes a host Application through the IApplication abstraction, passing service lookup and
 * language queries on to it. The interface's lifecycle methods are not supported and throw, and
 * disposal does nothing.
 */
using Autodesk.FCC.Abstractions;
using Autodesk.Revit.ApplicationServices;
using System;

namespace Autodesk.FCC.RevitAdapter
{
	public class ApplicationAdapter : IApplication, IDisposable
	{
		private readonly Application _application;

		public ApplicationAdapter(Application application)
		{
			_application = application ?? throw new ArgumentNullException(nameof(application));
		}

		/// <summary>
		/// Both lifecycle calls throw NotSupportedException every time, so this adapter cannot
		/// stand in where OnStartup or OnShutdown is expected to run.
		/// </summary>
		public Result OnStartup(IUIControlledApplication application) => throw new NotSupportedException(
			$"{nameof(IApplication.OnStartup)} is not applicable for a wrapped {nameof(Application)} instance.");
		public Result OnShutdown(IUIControlledApplication uiControlledApplication) => throw new NotSupportedException(
			$"{nameof(IApplication.OnShutdown)} is not applicable for a wrapped {nameof(Application)} instance.");

		public TService GetInternalExtendedApiService<TService>()
		{
			return _application.GetInternalExtendedApiService<TService>();
		}

		/// <summary>
		/// Each read builds a new LanguageTypeAdapter around the host's current language value.
		/// </summary>
		public ILanguageType Language => new LanguageTypeAdapter(_application.Language);

		/// <summary>
		/// Disposing the adapter leaves the wrapped host Application alone, as the host owns it.
		/// </summary>
		public void Dispose() { }
	}
}
