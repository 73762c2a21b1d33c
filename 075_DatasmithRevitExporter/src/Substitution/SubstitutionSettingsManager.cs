/*
 * Stores a per-document substitution on/off flag in an extensible storage entity attached to a
 * DataStorage element. Reading takes the first DataStorage carrying the settings schema and falls
 * back to disabled when none exists or the field cannot be read. Writing reuses that element or
 * creates one inside a transaction, then replaces its entity with a fresh one holding the flag.
 */
using System;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB;
using DatasmithRevitResources;

namespace DatasmithRevitExporter.Substitution
{
	/// <summary>
	///     Incapsulation of working with properties which are intended for saving settings per document
	/// </summary>
	public class SubstitutionSettingsManager
	{
		public class SubSettings
		{
			public bool SubstitutionEnabled = false;
		}

		public static SubSettings readSettings(Document Doc)
		{
			SubSettings Settings = new SubSettings();
         var settingsFound = getSettingsStorageAndEntity(Doc);
         var settingsEntity = settingsFound?.Item2;
         if (settingsEntity != null)
			{
				if (settingsEntity.IsValid())
				{
					try
					{
						Settings.SubstitutionEnabled = settingsEntity.Get<bool>(
							SubSettingsSchema.MetadataSubEnabledField);
					}
					catch
					{
					}
				}
			}

			return Settings;
		}

		public static void writeSettings(Document Doc, SubSettings Settings)
		{
			// Any exception while starting, creating or setting is swallowed, and the transaction
			// is then disposed without Commit, so nothing is committed.
			using (var _ = new Transaction(Doc, Strings.TransactionSaveSubstitutionSettings))
			{
				try
				{
					_.Start();
                    var settingsFound = getSettingsStorageAndEntity(Doc);
                    DataStorage SettingsStorage = settingsFound?.Item1;
                    if (SettingsStorage == null)
					{
						SettingsStorage = DataStorage.Create(Doc);
					}

					var SettingsEntity = new Entity(SubSettingsSchema.GetSchema());
					SettingsEntity.Set<bool>(SubSettingsSchema.MetadataSubEnabledField, Settings.SubstitutionEnabled);
					SettingsStorage.SetEntity(SettingsEntity);
					_.Commit();
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Returns the first DataStorage with a valid entity for the schema, or null. When there
		/// are several candidates, the collector's order decides which one is returned.
		/// </summary>
		private static (DataStorage, Entity)? getSettingsStorageAndEntity(Document Doc)
		{
			FilteredElementCollector collector = new FilteredElementCollector(Doc);
			FilteredElementCollector Settings = collector.OfClass(typeof(DataStorage));
			foreach (DataStorage SettingsCandidate in Settings)
			{
				Entity SettingsEntity = SettingsCandidate.GetEntity(SubSettingsSchema.GetSchema());
				if (!SettingsEntity.IsValid())
				{
					continue;
				}

				return (SettingsCandidate, SettingsEntity);
			}
			return null;
		}

		private static class SubSettingsSchema
		{
			/// <summary>
			/// Lookup reuses a schema already registered under this Guid. Only when none exists is
			/// it built, with a single boolean field.
			/// </summary>
			public static Schema GetSchema()
			{
				Schema schema = Schema.Lookup(SchemaGuid);
				if (schema != null)
				{
					return schema;
				}

				var schemaBuilder = new SchemaBuilder(SchemaGuid);
				schemaBuilder.SetSchemaName("SubstitutionSettings");
				schemaBuilder.AddSimpleField(MetadataSubEnabledField, typeof(bool));
				return schemaBuilder.Finish();
			}

			private static readonly Guid SchemaGuid = new Guid("{4CDF5262-826D-4D7B-AC61-397CE9068893}");

			public static readonly string MetadataSubEnabledField = "SubstitutionEnabled";
		}
	}
}
