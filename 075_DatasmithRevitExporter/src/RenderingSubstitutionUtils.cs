/*
 * Resolves the library and substitution folders used for rendering substitution and caches the
 * substitution data per folder pair. It also reads and writes a substitution Guid kept in
 * extensible storage on family types. Instances are looked up through their type, so an instance
 * counts as substituted when its type carries a non-empty Guid. Only then does
 * GetFamilyInstanceTransform fold the instance's facing and hand flips into the transform.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.ApplicationServices;
using DatasmithRevitResources;

namespace DatasmithRevitExporter
{
	public static class RenderingSubstitutionUtils
	{
		//tm paths constants and function
		public const string										TwinmotionLibPathKey = "Twinmotion Library";
		public const string										TwinmotionSubstitutionPathKey = "Twinmotion Substitution";
		
		public static RenderingSubstitutionData					GetRenderingSubstitutionData(Application app, TMVersion tmVersion)
		{
			// Paths registered in the application's library paths take priority. The version-based
			// defaults apply only when the library key is missing, or when the substitution key is
			// missing or its folder does not exist.
			IDictionary<string, string> paths = app.GetLibraryPaths();
			string tmLibPath = string.Empty;
			if (!paths.TryGetValue(TwinmotionLibPathKey, out tmLibPath))
			{
				// With no version and no registered library path, TryGetValue leaves tmLibPath
				// null, which IsNullOrEmpty treats like empty.
				if (tmVersion != null)
				{
					tmLibPath = GetDefaultTwinmotionLibPath(tmVersion);
				}
			}
			
			string subPath = string.Empty;
			if (!paths.TryGetValue(TwinmotionSubstitutionPathKey, out subPath) || !Path.Exists(subPath))
			{
				if (tmVersion != null)
				{
					// The default substitution folder is named after the file name of the
					// version's registry path, sits under Documents, and is discarded if it does
					// not exist.
					string tmVersionName = Path.GetFileNameWithoutExtension(tmVersion.RegPath);
					subPath = Path.Combine(
						Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), tmVersionName ,"Substitution");
					if (!Path.Exists(subPath))
					{
						subPath = string.Empty;
					}
				}
			}
			

			// no lib or substitution path no parsing
			if (string.IsNullOrEmpty(tmLibPath) && string.IsNullOrEmpty(subPath))
			{
				return null;
			}
			
			// let's use cached data
			string cachedDataKey = tmLibPath + "|" + subPath;
			RenderingSubstitutionData resultData;
			if (!CachedRenderingSubstitutionData.TryGetValue(cachedDataKey, out resultData))
			{
				resultData = new RenderingSubstitutionData(tmLibPath, subPath);
				CachedRenderingSubstitutionData[cachedDataKey] = resultData;
			}
			return resultData;
		}

		public static string	GetDefaultTwinmotionLibPath(TMVersion tmVersion)
		{
			// We analyze the tmVersion.ExePath to find  "\Twinmotion\" and
			// append "\Twinmotion\Content\Substitution" to it.
			int supFolderDeclarationIndex = tmVersion.ExePath.LastIndexOf(@"\Twinmotion\");
			if (supFolderDeclarationIndex < 0)
			{
				// We take the last '\' in case it's a shortcut where the folder is not Twinmotion
				supFolderDeclarationIndex = tmVersion.ExePath.LastIndexOf(@"\");
			}
			// For example, an ExePath of C:\A\Twinmotion\B\x.exe is cut at the last \Twinmotion\
			// and yields C:\A\Twinmotion\Content\Substitution. Without that segment, it is cut at
			// the last backslash, the exe's folder.
			string builtTMLibPath = tmVersion.ExePath.Substring(0, supFolderDeclarationIndex);
			return builtTMLibPath + @"\Twinmotion\Content\Substitution";
		}
		
		static readonly Dictionary<string, RenderingSubstitutionData> CachedRenderingSubstitutionData = new Dictionary<string, RenderingSubstitutionData>();


		public static Entity GetEntityFromElement(Element element)
		{
			var schema = RenderingSubstitutionSchema.GetSchema();
			return element.GetEntity(schema);
		}

		public static Guid GetGuidFromEntity(Entity entity)
		{
			if (!entity.IsValid())
			{
				// there's no substitution guid 
				return Guid.Empty;
			}

			return entity.Get<Guid>("Guid");
		}

		public static Guid GetGuidFromFamilySymbol(Element familySymbol)
		{
			if (familySymbol != null)
			{
				return GetGuidFromEntity(GetEntityFromElement(familySymbol));
			}
			return Guid.Empty;
		}

		public static Guid GetGuidFromFamilyInstance(Element familyInstance)
		{
			if (familyInstance != null)
			{
				return GetGuidFromFamilySymbol(
					familyInstance.Document.GetElement(
					familyInstance.GetTypeId()));
			}
			return Guid.Empty;
		}

		public static bool IsSubstitutionGuidInFamilyInstance(Element familyInstance)
		{
			return GetGuidFromFamilyInstance(familyInstance) != Guid.Empty;
		}

		
		public static bool SetGuidInFamilySymbol(Element familySymbol, Guid guid)
		{
			Entity entity = GetEntityFromElement(familySymbol);
			// Comparing first avoids opening a transaction when the stored Guid already matches.
			// An invalid entity reads as Guid.Empty, so setting Guid.Empty on a type without one
			// also changes nothing.
			if (GetGuidFromEntity(entity) == guid)
			{
				// nothing to do
				return false;
			}

			// The entity write modifies the document, so it runs inside a started transaction. The
			// returned bool tells the caller whether anything was written.
			using (Transaction transaction = new Transaction(familySymbol.Document, Strings.TransactionSetSubstitutionParameter))
			{
				transaction.Start();
				
				if (!entity.IsValid())
				{
					var schema = RenderingSubstitutionSchema.GetSchema();
					entity = new Entity(schema);
				}
				entity.Set<Guid>("Guid", guid);
				familySymbol.SetEntity(entity);
				transaction.Commit();
			}
			return true;
		}

		/// <summary>
		/// Handle known Family Instance flips to extract an in-family total transformation.
		/// Return the input param transform if it's not a substitution compatible component.
		/// </summary>
		public static Transform GetFamilyInstanceTransform(FamilyInstance familyInstance, Transform inTransform
		)
		{
			Transform out_transform = inTransform;
			if (familyInstance == null)
			{
				// We expect to have a familyinstance
				return out_transform;
			}
			if (!IsSubstitutionGuidInFamilyInstance(familyInstance))
			{
				// Doesn't have a substitution
				return out_transform;
			}

			// Each flip reflects across the plane through the current origin, with the current Y
			// basis as the normal for facing and the X basis for hand. Each reflection is applied
			// on top of the running transform, so facing is applied before hand.
			if (familyInstance.FacingFlipped)
			{
				var facingFlipTransform = Transform.CreateReflection(
					Plane.CreateByNormalAndOrigin(out_transform.BasisY, out_transform.Origin));
				out_transform = facingFlipTransform.Multiply(out_transform);
			}
			if (familyInstance.HandFlipped)
			{
				var handFlipTransform = Transform.CreateReflection(
					Plane.CreateByNormalAndOrigin(out_transform.BasisX, out_transform.Origin));
				out_transform = handFlipTransform.Multiply(out_transform);
			}

			return out_transform;
		}
	}
}
