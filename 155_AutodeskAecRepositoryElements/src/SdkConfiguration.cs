/*
 * Maps each environment value to a full base URL and separately exposes a fixed relative base
 * path; the two methods share no state.
 */
using System;

namespace Autodesk.AecRepository.Elements
{
	public static class SdkConfiguration
	{
		public const string BasePath = "/dm";
		public static string GetBasePath()
		{
			return BasePath;
		}
		public static string GetBaseUrl(AecRepositoryEnvironment environment = AecRepositoryEnvironment.Production)
		{
			switch (environment)
			{
				case AecRepositoryEnvironment.Production: return "https://developer.api.autodesk.com/dm";
				case AecRepositoryEnvironment.Staging: return "https://developer-stg.api.autodesk.com/dm";
				case AecRepositoryEnvironment.QA: return "https://developer-stg.api.autodesk.com/dm-qa";
				// Any enum value without a case, such as an undefined integer cast to the enum,
				// throws here rather than falling back to the production URL.
				default: throw new ArgumentOutOfRangeException(nameof(environment));
			}
		}
	}
}
